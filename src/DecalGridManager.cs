/*
 * Drives the decal side panel for the active car. It builds one grid button per decal part type
 * and loads their icons. It also shows a place stepper and a scale slider: the stepper picks the
 * decal place, and the slider scales the decal through the car's DecalCustomization. Choosing a
 * place turns the garage camera to it, syncs the slider, and refreshes the progress panel and
 * button selection. OnShow subscribes to decal changes and OnHide unsubscribes, so the two must
 * run in pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using S;


public class DecalGridManager : GeneratedSideSelectManager
{
    public static DecalGridManager instance;
    public GameObject addBtnPanel;
    public GameObject decalCtrlsLoc;   
    private GameObject decalCtrlPanel;
    private grgCameraRotate garageCamera;

    /// <summary>
    /// Every offset and scale change applies to this place; SetDecalType sets it.
    /// </summary>
    private DecalType currentDecalPlace;
    private Dictionary<DecalType, DecalData> installedDecalSet;
    private DecalCustomization decalCustomization;

    public float horizontalOffsetSens = 1f;
    public float verticalOffsetSens = 1f;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    public override void Init(GameObject activeCar)
    {
        base.Init(activeCar);
        garageCamera = MainMenuManager.menuManagerInstance.garageCamera.GetComponent<grgCameraRotate>();
        decalCustomization = activeCar.GetComponent<DecalCustomization>();
    }

    public override void OnShow()
    {
        base.OnShow();
        StreamTextures2Buttons();
        // The controls are created before subscribing, because OnDecalChanged writes to the scale
        // slider inside them.
        ShowDecalControls();

        decalCustomization.OnDecalChanged += OnDecalChanged;
    }

    public override void OnHide()
    {
        base.OnHide();
        CheckInstalledDecals();
        garageCamera.SetFloat(true);
        progressPanelMng.UpdateProgressPanel(ProgressPanel.PROGRESS_MODE.CURRENT);
        decalCustomization.OnDecalChanged -= OnDecalChanged;
        HideDecalControls();
    }

    public override bool IsCanHide()
    {
        // Any decal left as a demo blocks hiding: a confirm popup opens and false is returned, and
        // the OK callback clears the demos and closes the screen itself.
        foreach(DecalTuningElement it in car.GetTuningData().GetDecalParts())
        {
            if (it.IsDemoInstalled())
            {
                PopupScreenFactory.ShowOkCancelScreen("UI_LABEL_ATTENTION", "UI_DESC_DEMO_INSTALLED_PARTS", OnAttentionWindowOk);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Demos are removed first, then every installed decal is installed again, each at its own
    /// place, so a place a demo held shows what is installed there.
    /// </summary>
    private void OnAttentionWindowOk()
    {
        foreach (DecalTuningElement element in car.GetTuningData().GetDecalParts())
        {
            if (element.IsDemoInstalled())
            {
               element.UninstallDemo();
            }
        }
        foreach (DecalTuningElement element in car.GetTuningData().GetDecalParts())
        {
            if (element.IsInstalled())
            {
                element.Install();
            }
        }
        ScreensManager.instance.HideScreen(GetComponent<CustomPanelManager>());
    }

    public void SetDecalType(DecalType place)
    {
        currentDecalPlace = place;
        car.OnDecalPlaceChanged(place);
        // The camera list is indexed by the place's enum value, so it needs one camera per
        // DecalType, in value order.
        Transform cameraTransform = grgCar.instance.cameras[(int)currentDecalPlace];
        garageCamera.SetFocus(cameraTransform);
        garageCamera.SetFOVMode(grgCameraRotate.FOV_MODE.DECAL);

        DecalData installedData = car.GetDecalCustomization().GetCurrentDecal(place);

        // With a decal at this place, the slider is synced to its scale. The decal's info is shown
        // only if it was demo-installed, and then only after the demo is removed; every other case
        // clears the info panel.
        if (installedData != null)
        {
            SetScaleSliderValue(installedData);
            SellingTuningElement.Log(installedData.TextureID + " currently installed in " + place);
            DecalTuningElement newSelected = car.GetTuningData().GetDecalByTextureID(installedData.TextureID, place);
            if (newSelected != null && newSelected.IsDemoInstalled())
            {
                newSelected.UninstallDemo();
                progressPanelMng.OnElementChanged(newSelected);
            }
            else
            {
                SellingTuningElement.Log("There is no decal installed");
                progressPanelMng.ResetTuningInfoPanel();
            }
        }
        else
        {
            progressPanelMng.ResetTuningInfoPanel();
        }
        progressPanelMng.UpdateProgressPanel(ProgressPanel.PROGRESS_MODE.TUNING_LEVEL); 
        UpdateButtonsRate();
    }

    public DecalType GetCurrentDecalPlacement()
    {
        return currentDecalPlace;
    }

    public void OnDecalStepper(int currentPos)
    {
        // The stepper position is taken as a DecalType value, so position 2 selects the place
        // whose value is 2.
        DecalType newType = (DecalType)currentPos;
        SetDecalType(newType);
        UpdateButtons(newType);
    }

    /// <summary>
    /// Hides shop offers, then selects only the button whose ID matches the part type of the decal
    /// at the new place, showing its progress and info. With no decal there, every button is
    /// unselected and its rate set to zero.
    /// </summary>
    private void UpdateButtons(DecalType newPlace)
    {
        ShopDispatcher.instance.HideAll();

        RacingLog.Log("Checking place " + newPlace);

        foreach (GameObject btn in buttons)
        {
            GridButton gBtn = btn.GetComponent<GridButton>();
            DecalTuningElement element = car.GetTuningData().GetDecalByPlace(newPlace);
            if (element == null)
            {
                RacingLog.Log("Unselecting");
                gBtn.SetRate(0);
                gBtn.Unselect();
            }
            else
            {
                TuningCat thisID = element.GetPartType();
                if (thisID.ToString() == gBtn.GetStrID())
                {
                    gBtn.Select();
                    gBtn.SetRate(element.GetProgress());
                    grgCar.instance.UpdateElementInfo(element);
                    RacingLog.Log("Selecting");
                }
                else
                {
                    RacingLog.Log("Unselecting");
                    gBtn.Unselect();
                }
            }
        }
    }

    protected override void SetupGrid()
    {
        base.SetupGrid();

        // Several decal parts can share a part type; the table keeps the first of each, so the
        // grid gets one button per type.
        System.Collections.Hashtable processedItems = new System.Collections.Hashtable();
        //Add grid items
        foreach (DecalTuningElement decal in car.GetTuningData().GetDecalParts())
        {
            if (processedItems.ContainsKey(decal.GetPartType()))
            {
                continue;
            }
            processedItems.Add(decal.GetPartType(), true);

            string name = decal.GetPartType().ToString().ToLower();
            // The lowercased part type serves both as the icon name and inside the localisation
            // key.
            buttons.Add(gridGenerator.CreateTuningGridButton(name, "UI_UPGRADE_" + name + "_LABEL", true, garageItem, BaseButton.BUTTON_TYPE.TUNING, decal.GetPartType()));
        }
        gridGenerator.InitButtons();
        SetupEventListener();
        UpdateButtonsRate();
    }

    void OnOffsetChange(Vector2 offset)
    {
        DecalCustomization customization = car.GetDecalCustomization();
        // The drag is negated, scaled by the sensitivities, then multiplied by 0.2: an offset of
        // (10, 5) with both sensitivities at 1 becomes (-2, -1).
        Vector2 newOffset = new Vector2(-offset.x * horizontalOffsetSens, -offset.y*verticalOffsetSens);
        
        customization.SetDecalOffset(currentDecalPlace, newOffset * 0.2f);
    }
    
    void OnScaleChange(float val)
    {
        DecalCustomization customization = car.GetDecalCustomization();
        
        customization.SetDecalScale(currentDecalPlace, val);
    }

    void ShowDecalControls()
    {
        // The panel is built from the addBtnPanel prefab under decalCtrlsLoc. Its stepper and
        // slider report back by message name to OnDecalStepper and OnScaleChange on this object.
        if (decalCtrlPanel == null)
        {
            decalCtrlPanel = NGUITools.AddChild(decalCtrlsLoc, addBtnPanel);
            DecalPlaceControl decalPlaceControl = decalCtrlPanel.GetComponent<DecalPlaceControl>();
            decalPlaceControl.stepper.SetDispatcher(gameObject, "OnDecalStepper");

            decalPlaceControl.scaleSlider.eventReceiver = gameObject;
            decalPlaceControl.scaleSlider.functionName = "OnScaleChange";
        }

        MainMenuManager.menuManagerInstance.HideFooter();
    }

    void HideDecalControls()
    {
        if (decalCtrlPanel != null)
        {
            // Unity's overloaded null check makes a destroyed panel compare as null, so the next
            // ShowDecalControls builds a fresh one.
            Destroy(decalCtrlPanel);
        }
        MainMenuManager.menuManagerInstance.ShowFooter();
    }

    private void StreamTextures2Buttons()
    {
        foreach (GameObject btn in buttons)
        {
            // Each icon is requested by the button's lowercased string ID, and CreateIcon places
            // it on that button once loaded.
            string iconName = btn.GetComponent<GridButton>().GetStrID().ToLower();
            IconToLoad icon = new IconToLoad(iconName, btn, CreateIcon);
            StreamTexture(icon);
        }
    }

    private void CheckInstalledDecals()
    {
    }
    
    void OnDecalChanged(DecalData data)
    {
        if (data.place == this.currentDecalPlace)
        {
            this.SetScaleSliderValue(data);
        }
    }

    void SetScaleSliderValue(DecalData data)
    {
        DecalPlaceControl decalPlaceControl = this.decalCtrlPanel.GetComponent<DecalPlaceControl>();
        // The slider holds 2 divided by the horizontal scale, so a scale.x of 4 shows as 0.5. The
        // control panel must already exist, since ShowDecalControls creates it.
        decalPlaceControl.scaleSlider.sliderValue = 2f / data.scale.x;
    }
}
