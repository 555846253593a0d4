/// <summary>
/// Paint grid manager.
/// 
/// 
/// </summary>
using UnityEngine;



public class PaintGridManager : GeneratedSideSelectManager 
{

    /// <summary>
    /// Adds one tuning button per available paint part after the base setup, streams its icon, and
    /// registers the button's index with UpgradesNotifier. InitButtons, the event listener and the
    /// rates run once all buttons exist.
    /// </summary>
    protected override void SetupGrid()
    {
        base.SetupGrid();

        foreach (PaintTuningElement element in car.GetTuningData().GetPaintParts())
        {
            if (!element.isAvailable)
                continue;

            // A part type X gives the caption x and the label key UI_UPGRADE_x_LABEL.
            var caption = element.GetPartType().ToString().ToLower();
            GameObject button = gridGenerator.CreateTuningGridButton(caption, "UI_UPGRADE_" + caption + "_LABEL", true, garageItem, BaseButton.BUTTON_TYPE.TUNING, element.GetPartType());
			
            IconToLoad icon = new IconToLoad(PaintIconMaker.ConvertElementToString(element), button, CreateIcon);
			StreamTexture(icon);

            buttons.Add(button);
            UpgradesNotifier.instance.StoreMenuAssociation(element.GetPartType(), this, buttons.Count - 1);
        }
        gridGenerator.InitButtons();
        SetupEventListener();
        UpdateButtonsRate();
    }
	
    protected override UITexture CreateIcon(IconToLoad icon)
    {
		UITexture resultUTexture = base.CreateIcon(icon);
		// A null from the base leaves nothing to place; otherwise the icon is offset inside its
		// button and made pixel-perfect.
		if(resultUTexture == null)
			return null;
		
		resultUTexture.transform.localPosition = new Vector3(-23, -5, -10);	
        resultUTexture.MakePixelPerfect();
        return resultUTexture;
    }
}
