/// <summary>
/// Visual part generated grid manager.
/// 
/// 
/// </summary>
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// One visual-part tuning grid, created by VisualGridManager for a body-slot filter, a screen id
/// and a camera location. Create must run before the grid is set up, because SetupGrid and IsValid
/// read filter.
/// </summary>
public class VisPartGeneratedGridManager : GeneratedSideSelectManager 
{
    public UIPanel panel;
    private CameraLocation cameraFocus;
    private Dictionary<BodySlotType, int> iconsAssociation = new Dictionary<BodySlotType, int>();
    private BodySlotType[] filter;
    private grgCameraRotate garageCamera;

    protected override void SetupGrid()
    {
        base.SetupGrid();

        // Icon numbers start at the association value for filter[0] only and rise by one per
        // button. A HOOD-first filter names the icons icon_tuning_15, icon_tuning_16 and so on,
        // and an unmapped slot starts at 1.
        int iconNumber = 1;
        if (iconsAssociation.ContainsKey(filter[0]))
            iconNumber = iconsAssociation[filter[0]];
        else
            RacingLog.LogError("Can't find " + filter[0] + " in icons associaton");
            
        foreach (BodyTuningElement element in car.GetTuningData().GetBodyParts())
        {
            if (!IsValid(element))
                continue;

	        string caption = element.GetPartType().ToString().ToLower();
            GameObject button = gridGenerator.CreateTuningGridButton(caption, "UI_UPGRADE_" + caption + "_LABEL", true, garageItem, BaseButton.BUTTON_TYPE.TUNING, element.GetPartType());
            IconToLoad icon = new IconToLoad("icon_tuning_" + iconNumber, button, CreateIcon);
			StreamTexture(icon);

            buttons.Add(button);
            iconNumber++;
            UpgradesNotifier.instance.StoreMenuAssociation(element.GetPartType(), this, buttons.Count - 1);
        }
        gridGenerator.InitButtons();
        SetupEventListener();
        UpdateButtonsRate();
    }

    public void Create(BodySlotType[] _filter, ScreensManager.SCREEN screenId, CameraLocation cameraFocus)
    {
        // An empty filter logs and returns with nothing set, which leaves filter null for later
        // setup.
        if (_filter.Length == 0)
        {
            RacingLog.LogError("Cannot create visual parts generated grid without proper filter");
            return;
        }
        // Dictionary.Add throws on a key already present, so Create can succeed only once per
        // instance.
        SetupIconsAssociation();
        filter = _filter;
        this.cameraFocus = cameraFocus;
        this.GetComponent<CustomPanelManager>().id = screenId;
        panel.clipRange = MainMenuManager.menuManagerInstance.SetPanelClipToCamSize(95.1267f);
        MainMenuManager.menuManagerInstance.AddGridToMenuList(transform.parent.gameObject);
		isSelectDefaultOnShow = true;
    }

    /// <summary>
    /// True only for an available part whose body type matches any slot in filter.
    /// </summary>
    bool IsValid(BodyTuningElement el)
    {
	    for (int i = 0; i < filter.Length; ++i)
	    {
		    if (el.isAvailable && el.bodyType == filter[i])
		    {
			    return true;
		    }
	    }
	    return false;
    }

    protected override UITexture CreateIcon(IconToLoad icon)
    {
		UITexture resultUTexture = base.CreateIcon(icon);
		if(resultUTexture == null)
			return null;

        resultUTexture.MakePixelPerfect();
        return resultUTexture;
    }

    public override void OnShow()
    {
		base.OnShow();
        // The camera is refocused only when the car has a camera for this location. OnHide calls
        // SetFloat(true) only if a camera was taken here at some point.
        if(grgCar.instance.camerasMap.ContainsKey(cameraFocus))
		{
            garageCamera = MainMenuManager.menuManagerInstance.garageCamera.GetComponent<grgCameraRotate>();
            garageCamera.SetFocus(grgCar.instance.camerasMap[cameraFocus]);
            garageCamera.SetFOVMode(grgCameraRotate.FOV_MODE.VISUAL_PART);
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        if(garageCamera != null)
            garageCamera.SetFloat(true);
    }

    protected override void SelectDefault()
    {
        
        if (isSelectDefaultOnShow && buttons.Count > 0)
        {
            // Picks the first button whose part is demo-installed, else the last owned part, else
            // button 0. With owned parts at 1 and 3 and no demo part, button 3 is clicked.
            int defaultElementIdx = 0;  
            for (int i = 0; i < buttons.Count; ++i)
            {
                var gridButton = buttons[i].GetComponent<TuningGridButton>();
                if (gridButton != null)
                {
                    if (car.GetTuningData().IsDemoInstalled(gridButton.GetID()))
                    {
                        defaultElementIdx = i;
                        break;
                    }
                    else if (car.GetTuningData().IsPartOwned(gridButton.GetID()))
                    {
                        defaultElementIdx = i;
                    }
                }
            }
            // The chosen button gets OnClick as if pressed, then the grid is centered on it.
            buttons[defaultElementIdx].SendMessage("OnClick");
            gridGenerator.CenterGridByElementIdx(defaultElementIdx, buttons.Count);
        }
        
    }

    void SetupIconsAssociation()
    {
        iconsAssociation.Add(BodySlotType.WHEEL,1);
        iconsAssociation.Add(BodySlotType.BACK,10);
        iconsAssociation.Add(BodySlotType.FRONT,10);
        iconsAssociation.Add(BodySlotType.SIDE,10);
        iconsAssociation.Add(BodySlotType.HOOD,15);
        iconsAssociation.Add(BodySlotType.ROOF,15);
        iconsAssociation.Add(BodySlotType.SPOILER,15);
    }
}
