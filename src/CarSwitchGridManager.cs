/*
 * Runs the car selection grid in the shop and the switch between garage and shop scenes. OnShow
 * marks the grid active and fades the main camera. When that fade ends, ToggleShopSetup swaps in
 * the shop geometry, fades the shop camera out and repoints the flares. OnHide runs the reverse
 * through ToggleMenuSetup and clears isActive. SetupGrid fills the grid with one button per
 * available car, ordered by required level, and the selection helpers find buttons by car model.
 */
using System.Collections.Generic;
using UnityEngine;
using S;
using System;

public class CarSwitchGridManager : GeneratedSideSelectManager
{
    public GameObject shopGeometry;
    public GameObject sceneGeometry;
    public CameraFade shopCamera;
    public CameraFade mainCamera;
    public ShopAnimationManager shopAnimation;
    public CarConstructor carConstructor;

    public Animation curtainAnim;

    public bool IsActive
    {
        get { return isActive; }
    }
        

    bool isActive;
    Quaternion carRotation;

    protected override void Start()
    {
        base.Start();
        // ProcessFlares also runs whenever the car constructor reports flares set, so a newly
        // built car gets the camera for the current mode.
        carConstructor.OnFlaresSetted += ProcessFlares;
    }

    void OnDestroy()
    {
        if (carConstructor != null)
            carConstructor.OnFlaresSetted -= ProcessFlares;
    }

    public override void ReInit(GameObject activeCar){}

    public override void OnShow()
    {
        // isActive must be set before the fade so that ProcessFlares in ToggleShopSetup picks the
        // shop camera.
        isActive = true;
        base.OnShow();
        mainCamera.FadeIn();
        mainCamera.OnFadeInComplete += ToggleShopSetup;

        if(!Global.TutorialManager.IsShopTutorial()){
            // The current car must have a button, because this index goes straight into buttons
            // and the lookup returns -1 for a missing model.
            int idx = GetButtonIdxByModel(MainMenuManager.menuManagerInstance.GetCurrentCarModel());
            buttons[idx].GetComponent<CarGridButton>().SetSelection();
            gridGenerator.CenterGridByElementIdx(idx, buttons.Count);

            CarPurchaseManager.instance.UpdateCarInfo(MainMenuManager.menuManagerInstance.GetCurrentCarModel());
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        MainMenuManager.menuManagerInstance.TryChangeCar();

        //show main menu
        shopCamera.FadeIn();
        // ToggleMenuSetup unsubscribes itself, so each hide switches back once. isActive is
        // cleared below, before the fade completes, so ProcessFlares there picks the main camera.
        shopCamera.OnFadeInComplete += ToggleMenuSetup;
        CarPurchaseManager.instance.slotInfo.Hide();
        isActive = false;
    }

    public void CloseCurtain()
    {
        // Curtain calls are ignored while the shop is hidden.
        if(isActive)
        {
            curtainAnim.Play("shop_close");
            shopCamera.GetComponent<ShopCameraMover>().ToggleCarLoadMode(true);
        }
    }

    public void OpenCurtain()
    {
        if(isActive)
        {
            curtainAnim.Play("shop_open");
            shopCamera.GetComponent<ShopCameraMover>().ToggleCarLoadMode(false);
        }
    }

    protected override void SetupGrid(){
        base.SetupGrid();

        List<KeyValuePair<CarModel, int>> modelsData = GetSortedModelsList();

        foreach(var pair in modelsData)
        {
            // In the shop tutorial only cars with a required level of 1 or less are listed.
            if (Global.TutorialManager.IsShopTutorial() && pair.Value > 1)
            {
                continue;
            }

            CarModel mdl = pair.Key;

            string strMdl = mdl.ToString();
            // The button is named after the enum value and labelled with UI_CAR_MODEL_ plus that
            // name. A model named X gets the label key UI_CAR_MODEL_X and streams the icon car_X.
            GameObject carButton = gridGenerator.CreateCarGridButton(strMdl, "UI_CAR_MODEL_" + strMdl, true, garageItem, BaseButton.BUTTON_TYPE.CAR, mdl);
            IconToLoad icon = new IconToLoad("car_" + strMdl, carButton, CreateIcon);
            StreamTexture(icon);

            buttons.Add(carButton);
        }

        // Buttons are initialized and listeners attached only after every button is added, and
        // UpdateButtonsRate runs last.
        gridGenerator.InitButtons();

        SetupEventListener();

        UpdateButtonsRate();
    }
    
    private List<KeyValuePair<CarModel, int>> GetSortedModelsList()
    {
        List<CarPriceData> carPriceData = GameSettings.instance.CarPriceData;

        var unsortedList = new List<KeyValuePair<CarModel, int>>();

        foreach (CarPriceData data in carPriceData)
        {
            if (!data.isAvailable)
            {
                continue;
            }

            // Each available car is paired with its class's required level, and unavailable cars
            // are dropped.
            unsortedList.Add(new KeyValuePair<CarModel, int>(data.car, GameSettings.instance.GetCarClassData(data.car).requireLevel));
        }

        // Sorts ascending by required level. List.Sort is not stable, so cars with equal levels
        // may come out in any order.
        unsortedList.Sort((x,y) => x.Value.CompareTo(y.Value));

        return unsortedList;
    }

    public S.TuningCat TranslateModelToPart(string mdl)
    {
        // Compares the string with each enum name exactly and case-sensitively. When none matches,
        // a fixed cast value is returned.
        foreach(S.TuningCat partEnum in System.Enum.GetValues(typeof(S.TuningCat)))
        {
            if(partEnum.ToString() == mdl)
                return partEnum;
        }
        return ((S.TuningCat)(221));
	}

    protected override UITexture CreateIcon(IconToLoad icon)
    {
        UITexture carIcon = base.CreateIcon(icon);

        // A null icon from the base means nothing was created, so no layout is applied.
        if(carIcon == null)
            return null;

        carIcon.transform.localScale = new Vector3(400f, 140f, 0);

        // The icon gets a fixed size and sits at the button's own icon anchor position.
        carIcon.transform.localPosition = icon.parent.GetComponent<CarGridButton>().GetCarIconTransform().localPosition;

        return carIcon;
    }

    public void SetSelected(CarModel mdl)
    {
        // Buttons whose ID matches are selected and all others lose selection.
        foreach (GameObject button in buttons)
        {
            CarGridButton carButton = button.GetComponent<CarGridButton>();

            if (carButton.GetID() == mdl)
            {
                carButton.SetSelection();
            }
            else
            {
                carButton.RemoveSelection();
            }
        }
    }

    int GetButtonIdxByModel(CarModel mdl){
        int index = 0;
        foreach (GameObject button in buttons)
        {
            CarGridButton carButton = button.GetComponent<CarGridButton>();

            if (carButton.GetID() == mdl)
            {
                return index;
            }
            index++;
        }

        return -1;
    }

    void ToggleShopSetup(){
        // The rotation saved here is restored in ToggleMenuSetup, so turning the car in the shop
        // does not carry back to the garage.
        carRotation = car.transform.rotation;

        sceneGeometry.SetActive(false);
        shopGeometry.SetActive(true);

        for(int i = 0; i < shopGeometry.transform.childCount; i++)
            RacingLog.Log(shopGeometry.transform.GetChild(i).gameObject.name + " active = " + shopGeometry.transform.GetChild(i).gameObject.activeSelf);

        // Removing the handler keeps later main-camera fades from reopening the shop.
        mainCamera.OnFadeInComplete -= ToggleShopSetup;
        shopCamera.FadeOut();

        MainMenuManager.menuManagerInstance.garageCamera.GetComponent<grgCameraRotate>().ToggleLight(false);        

        ProcessFlares();

        //if we in shop tutorial, we need force first car select
        if(Global.TutorialManager.IsShopTutorial()){
            SelectFirstCar();
        }
        
    }

    void ToggleMenuSetup(){
        car.transform.rotation = carRotation;

        sceneGeometry.SetActive(true);
        shopGeometry.SetActive(false);

        shopCamera.OnFadeInComplete -= ToggleMenuSetup;
        mainCamera.FadeOut();

        ProcessFlares();

        MainMenuManager.menuManagerInstance.garageCamera.GetComponent<grgCameraRotate>().ToggleLight(true);

        MainMenuManager.menuManagerInstance.ReInitMenus();
        carConstructor.SetFlareCamera(mainCamera.transform, true);
    }

    void ProcessFlares(){
        // Uses the shop camera while active and the main camera otherwise, and the second argument
        // is true only outside the shop.
        Transform cam = isActive ? shopCamera.transform : mainCamera.transform;
        carConstructor.SetFlareCamera(cam, !isActive);
    }

    public void SelectFirstCar(){
        // Updates the car info for the first button, then simulates a click on it through
        // SendMessage. This needs at least one button.
        CarPurchaseManager.instance.UpdateCarInfo(buttons[0].GetComponent<CarGridButton>().GetID());
        buttons[0].SendMessage("OnClick");
    }
}
