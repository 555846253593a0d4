/*
 * Keeps the tuning info panel in step with the garage. It subscribes to screen show and hide
 * events to set IsInGarage. It also subscribes to three car events: parts stage change, element
 * update and element select. All three call one handler, which copies the part's image key,
 * localized name and localized description into the context. OnDestroy removes each subscription,
 * checking each source for null.
 */
using UnityEngine;
using Sv = Server;

public class TechUpgradesModel : BaseNDataModel
{
    TechUpgradesContext viewModel;

    ScreensManager scrManager;
    CarTuningManager car;
    grgCar garageCar;

	public TechUpgradesModel ()
	{
        viewModel = MainMenuContext.instance.TechUpgrades;

        scrManager = ScreensManager.instance;
        scrManager.OnScreenChanged += OnScreenChanged;
        scrManager.OnScreenHide += OnScreenHide;

        garageCar = grgCar.instance;
        garageCar.OnChangePartsStage += OnChangeSelectedElement;

        car = garageCar.carTuningMng;
        car.OnElementUpdate += OnChangeSelectedElement;
        car.OnElementSelect += OnChangeSelectedElement;

        // This default image stays until the first element event arrives.
        viewModel.TechUpgradeImage = S.TuningCat.engine.ToString(); // default
	}
    
    public override void OnDestroy()
    {
        if (scrManager != null)
        {
            scrManager.OnScreenChanged -= OnScreenChanged;
            scrManager.OnScreenHide -= OnScreenHide;
        }
        
        if (garageCar != null)
        {
            garageCar.OnChangePartsStage -= OnChangeSelectedElement;
        }
        
        if (car != null)
        {
            car.OnElementUpdate -= OnChangeSelectedElement;
            car.OnElementSelect -= OnChangeSelectedElement;
        }
    }

    void OnChangeSelectedElement(SellingTuningElement element) {
        viewModel.TechUpgradeImage = element.partType.ToString();
        viewModel.UpgradeName = Localization.instance.Get(element.Name);

        // The description key depends on the stage currently selected in the shop, so one part can
        // show a different description for each stage.
        string descID = element.GetDescription(ShopDispatcher.instance.GetSelectedStage());
        viewModel.UpgradeDescription = Localization.instance.Get(descID);
    }

    void OnScreenChanged(ScreensManager.SCREEN scr) {
        // Only garage screen events matter; other screens leave IsInGarage unchanged.
        if (scr == ScreensManager.SCREEN.GARAGE) {
            viewModel.IsInGarage = true;
        }
    }

    void OnScreenHide(ScreensManager.SCREEN scr) {
        if (scr == ScreensManager.SCREEN.GARAGE) {
            viewModel.IsInGarage = false;
        }
    }
}
