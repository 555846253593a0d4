/// <summary>
/// Wheels grid manager.
/// 
/// 
/// </summary>
using UnityEngine;



public class WheelsGridManager : GeneratedSideSelectManager 
{

    /// <summary>
    /// Adds one button per available wheel part, with no icon streamed, and registers each button's
    /// index with UpgradesNotifier. InitButtons, the event listener and the rates run after the
    /// loop.
    /// </summary>
    protected override void SetupGrid()
    {
        base.SetupGrid();

        foreach (BodyTuningElement element in car.GetTuningData().GetBodyParts())
	    {
            // Exclude not an wheels elements
            if (element.bodyType != BodySlotType.WHEEL || !element.isAvailable)
                continue;

	        string caption = element.GetPartType().ToString().ToLower();
            GameObject button = gridGenerator.CreateTuningGridButton(caption, "UI_UPGRADE_" + caption + "_LABEL", true, garageItem, BaseButton.BUTTON_TYPE.TUNING, element.GetPartType());
            buttons.Add(button);
            // buttons.Count - 1 is the index of the button just added.
            UpgradesNotifier.instance.StoreMenuAssociation(element.GetPartType(), this, buttons.Count - 1);
	    }
        gridGenerator.InitButtons();
        SetupEventListener();
        UpdateButtonsRate();
    }
}
