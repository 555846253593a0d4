/*
 * Runs the first-play tutorial as a state machine over STAGE, where NULL means no tutorial is
 * running. OnTutorialCarCreated starts it at USERNAME and puts the server into read-only mode.
 * UpdateTutorial shows the popup for the current stage. Each popup's completion callback moves the
 * stage on and then either calls UpdateTutorial again or starts a race, leaving the next step to a
 * later UpdateTutorial call. Along the way it grants the money needed for each purchase it asks
 * for, and the final callback returns to NULL, leaves read-only mode, saves the car and shows the
 * main screen.
 */
using UnityEngine;
using S;
using System.Collections.Generic;

public class RacingTutorial : MonoBehaviour
{
    public S.CarModel tutorialCar;
    public S.TuningCat[] tutorialCarTuning;
    public S.TuningCat firstUpgrade;
    public string[] tutorialCarMessages;
    public string[] firstRaceDoneMessages;
    public string[] carShopMessages;
    public string[] firstCarMessages;
    public string[] consumableMessages;
    public string[] secondRaceStartMessages;
    public string[] upgradeShopMessages;
    public string[] tutorialCompleteMessages;
    public string[] gasTutorialMessages;
    public string[] carClassUnlockTutorialMessages;
    public int totalLaps = 2;

    /// <summary>
    /// Stages are entered in this order, each one from the previous stage's callback. CONSUMABLE
    /// waits for OnBuyNitro instead, and UPGRADE_SHOP waits for a part purchase followed by the
    /// level-up popup closing.
    /// </summary>
    enum STAGE
    {
        NULL,
        USERNAME,
        TUTORIAL_CAR,
        FIRST_RACE,
        CAR_SHOP,
        FIRST_CAR,
        CONSUMABLE,
        SECOND_RACE,
        UPGRADE_CAR,
        UPGRADE_SHOP,
        TUTORIAL_COMPLETE
    }

    /// <summary>
    /// Starts as NULL, so IsTutorialActive is false until OnTutorialCarCreated runs with the
    /// tutorial enabled.
    /// </summary>
    STAGE stage;
    GasModel gasModel;

    int defaultLaps;

    void Awake()
    {
        // ShowGasTutorial needs a GasModel on this same GameObject.
        gasModel = GetComponent<GasModel>();
    }

    public void OnTutorialCarCreated()
    {
        if (!Global.instance.isTutorialEnabled)
        {
            return;
        }

        stage = STAGE.USERNAME;
        // Read-only mode stays on until OnTutorialComplete turns it off.
        Global.Server.ToggleReadOnlyMode(true);

        GameStatistics.OnTutorialStarted();
    }

    public bool IsFirstRace()
    {
        return stage == STAGE.FIRST_RACE;
    }

    public bool IsShopTutorial()
    {
        // The shop tutorial also counts as active during the first race, not only at CAR_SHOP.
        return stage == STAGE.CAR_SHOP ||
               stage == STAGE.FIRST_RACE;
    }

    public bool IsTutorialActive()
    {
        return stage != STAGE.NULL;
    }

    public void OnRaceStarted()
    {
        if (stage == STAGE.FIRST_RACE)
        {
            Main.instance.mobileTutorialPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Returns the highest PriceAmount among nitro articles, or 0 if there are none. The consumable
    /// message shows this value, and OnConsumableComplete grants it as real money.
    /// </summary>
    public int GetNitroMaxPrice()
    {
        int result = 0;
        foreach (NitroArticle item in GameSettings.instance.NitroArticle)
        {
            if (item.PriceAmount > result)
            {
                result = item.PriceAmount;
            }
        }

        return result;
    }

    /// <summary>
    /// Lists the available cars of the unlocked class, one per line, in an OK list popup whose
    /// message is formatted with the player's level and the class.
    /// </summary>
    public void ShowUnlockCarClass(CarClass cls)
    {
        CarModel[] carTable = GameSettings.instance.GetCarsByClass(cls);
        string result = string.Empty;
        foreach (CarModel car in carTable)
        {
            if (GameSettings.instance.IsCarAvailable(car))
            {
                result += UIHelper.GetCarName(car) + "\n";
            }
        }

        string message = string.Format(UIHelper.GetLocal(carClassUnlockTutorialMessages[0]), Global.ExpModel.Level, cls);
        PopupScreenFactory.ShowOkListScreen("UI_TUTORIAL_CAR_CLASS_UNLOCK_LABEL", message, result, OnCarClassUnlock, "UI_LABEL_OK");
    }

    void OnCarClassUnlock()
    {
    }

    /// <summary>
    /// Advances only from CONSUMABLE, so buying nitro at any other time does not move the tutorial
    /// on.
    /// </summary>
    public void OnBuyNitro()
    {
        if (stage == STAGE.CONSUMABLE)
        {
            stage = STAGE.SECOND_RACE;
            UpdateTutorial();
        }
    }

    public TuningCat GetFirstUpgrade()
    {
        return firstUpgrade;
    }

    public void UpdateTutorial()
    {
        // Does nothing when the tutorial is globally disabled, even if a stage is set.
        if (!Global.instance.isTutorialEnabled)
        {
            return;
        }

        // Every case hides the back button so a step can only be left through its popup;
        // OnTutorialComplete brings it back.
        switch (stage)
        {
            case STAGE.USERNAME:
                ScreensManager.instance.ToggleBackButton(false);
                    PopupScreenFactory.ShowTutorialWindowTextField("UI_TUTORIAL_LABEL_USERNAME", "UI_TUTORIAL_INFO_USERNAME", OnUsernameOk);
                break;

            case STAGE.TUTORIAL_CAR:
                ScreensManager.instance.ToggleBackButton(false);
                PopupScreenFactory.ShowTutorialWindow("UI_TUTORIAL_FIRST_GREETING_LABEL", tutorialCarMessages, OnTutorialCarComplete);
                break;

            case STAGE.FIRST_RACE:
                ScreensManager.instance.ToggleBackButton(false);
                PopupScreenFactory.ShowTutorialWindow("UI_TUTORIAL_FIRST_RACE_COMPLETE_LABEL", firstRaceDoneMessages, OnFirstRaceComplete);
                // Have to call just here because race can be canceled and tutorial will hang
                GameStatistics.OnTutorialStepFinished("FirstRaceComplete");
                break;
            
            case STAGE.CAR_SHOP:
                // The tutorial car is removed before the car switch screen opens.
                CarPurchaseManager.instance.RemoveTutorialCar(tutorialCar);
                ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.CAR_SWITCH);
                ScreensManager.instance.ToggleBackButton(false);
                // Slot 0 is replaced in place by its localized text formatted with the top E-class
                // price, which is the amount OnFirstRaceComplete has just granted.
                carShopMessages[0] = string.Format(UIHelper.GetLocal(carShopMessages[0]), GetMaxEClassCarPrice().ToString());
                PopupScreenFactory.ShowTutorialWindow("UI_TUTORIAL_CAR_SHOP_LABEL", carShopMessages, OnCarShopComplete);
                break;

            case STAGE.FIRST_CAR:
                ScreensManager.instance.ToggleBackButton(false);
                // The first-car message is formatted with the name of the car that is now active.
                firstCarMessages[0] = string.Format(UIHelper.GetLocal(firstCarMessages[0]), UIHelper.GetCarName(Global.UserProfile.activeCar));
                PopupScreenFactory.ShowTutorialWindow("UI_TUTORIAL_CAR_FIRST_LABEL", firstCarMessages, OnFirstCarComplete);
                break;

            case STAGE.CONSUMABLE:
                ScreensManager.instance.ToggleBackButton(false);
                consumableMessages[0] = string.Format(UIHelper.GetLocal(consumableMessages[0]), GetNitroMaxPrice());
                PopupScreenFactory.ShowTutorialWindow("UI_TUTORIAL_CONSUMABLE_LABEL", consumableMessages, OnConsumableComplete);
                break;

            case STAGE.SECOND_RACE:
                ScreensManager.instance.ToggleBackButton(false);
                PopupScreenFactory.ShowTutorialWindow("UI_TUTORIAL_CONSUMABLE_LABEL", secondRaceStartMessages, OnSecondRaceStartComplete);
                break;
			
            case STAGE.UPGRADE_CAR:
            {
                ScreensManager.instance.ToggleBackButton(false);
                // The in-game price of stage 1 of firstUpgrade is shown in message slot 1 and then
                // added to the player's money, so the first upgrade is covered.
                int price = grgCar.instance.carTuningMng.GetTuningElement(firstUpgrade).GetPrice(1).Ingame;
                upgradeShopMessages[1] = string.Format(UIHelper.GetLocal(upgradeShopMessages[1]), price.ToString());
                PopupScreenFactory.ShowTutorialWindow("UI_TUTORIAL_UPGRADE_LABEL", upgradeShopMessages, OnUpgradeCarComplete);
                Global.MoneySystem.AddIngame(price);

                // Have to call just here because race can be canceled and tutorial will hang
                GameStatistics.OnTutorialStepFinished("SecondRace");
                break;
            }
            case STAGE.UPGRADE_SHOP:
                ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.GARAGE);
                ScreensManager.instance.ToggleBackButton(false);
                // This subscription lets a purchase during UPGRADE_SHOP reach OnBuyFirstUpgrade;
                // TUTORIAL_COMPLETE removes it.
                grgCar.instance.carTuningMng.OnPartPurchased += OnBuyFirstUpgrade;
                break;

            case STAGE.TUTORIAL_COMPLETE:
                // Resolves bug where tutorial will not complete
                grgCar.instance.carTuningMng.OnPartPurchased -= OnBuyFirstUpgrade;
                ScreensManager.instance.ToggleBackButton(false);
                PopupScreenFactory.ShowTutorialWindow("UI_TUTORIAL_COMPLETE_LABEL", tutorialCompleteMessages, OnTutorialComplete);
                break;
        }
    }

    void OnUsernameOk()
    {
        stage = STAGE.TUTORIAL_CAR;
        UpdateTutorial();
    }

    public void ShowGasTutorial()
    {
        ScreensManager.instance.ToggleBackButton(false);
        gasModel.IsTutorialFill = true;
        PopupScreenFactory.ShowTutorialWindow("UI_TUTORIAL_REFILL_GAS_LABEL", gasTutorialMessages, OnGasRefillComplete);
    }

    void OnGasRefillComplete()
    {
        ScreensManager.instance.ToggleBackButton(true);
        ActionsUtil.TryCall(gasModel.OnNotEnoughGas);
    }

    void OnTutorialCarComplete()
    {
        GameStatistics.OnTutorialStepFinished("Greetings");

        // The mode is set before the race starts, and stage becomes FIRST_RACE afterwards, so the
        // next UpdateTutorial shows the first-race-complete popup.
        Global.instance.mode = RacingMode.TUTORIAL_RACE;
        Global.MatchMaking.StartRaceImmediately("track_nascar");

        stage = STAGE.FIRST_RACE;
    }

    void OnFirstRaceComplete()
    {
        stage = STAGE.CAR_SHOP;

        // Grants enough in-game money to buy any E-class car listed in CarPriceData.
        Global.MoneySystem.AddIngame(GetMaxEClassCarPrice());

        UpdateTutorial();
    }

    /// <summary>
    /// Scans CarPriceData for class-E cars and keeps the highest in-game price, or 0 if there are
    /// none; for example, E-class prices 3000 and 5000 give 5000.
    /// </summary>
    private int GetMaxEClassCarPrice()
    {
        List<CarPriceData> prices = GameSettings.instance.CarPriceData;
        int result = 0;
        foreach (CarPriceData price in prices)
        {
            if (GameSettings.instance.GetCarClassData(price.car).carClass == CarClass.E && price.ingame > result)
            {
                result = price.ingame;
            }
        }
        
        return result;
    }

    void OnCarShopComplete()
    {
        // Does not call UpdateTutorial, so the FIRST_CAR popup waits for the next call.
        stage = STAGE.FIRST_CAR;
    }

    void OnFirstCarComplete()
    {
        stage = STAGE.CONSUMABLE;
        UpdateTutorial();
        GameStatistics.OnTutorialStepFinished("BuyCar");
    }

    void OnConsumableComplete()
    {
        RacingLog.Log("TutorialNitro: OnConsumableComplete");

        // Grants real money equal to the top nitro price, then opens the nitro shop; the stage
        // stays CONSUMABLE until OnBuyNitro.
        Global.MoneySystem.AddReal(GetNitroMaxPrice());
        ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.NITRO_SHOP);
        GameStatistics.OnTutorialStepFinished("BuyConsumable");
    }

    void OnSecondRaceStartComplete()
    {
        // The stage is set before the race starts, so the next UpdateTutorial shows the upgrade
        // popup and grants its price.
        stage = STAGE.UPGRADE_CAR;
        Global.instance.mode = RacingMode.TUTORIAL_RACE;
        Global.MatchMaking.StartRaceImmediately("track_sandy");
    }

    void OnUpgradeCarComplete()
    {
        stage = STAGE.UPGRADE_SHOP;
        UpdateTutorial();
    }

    void OnBuyFirstUpgrade()
    {
        // Finishing is deferred to a screen-hide event, which OnLevelUpScreenHide filters.
        ScreensManager.instance.OnScreenHide += OnLevelUpScreenHide;

        GameStatistics.OnTutorialStepFinished("BuyUpgrade");
    }

    void OnTutorialComplete()
    {
        stage = STAGE.NULL;
        Global.Server.ToggleReadOnlyMode(false);
        grgCar.instance.carData.Save();
        ScreensManager.instance.ToggleBackButton(true);

        // The garage is hidden before the main screen is shown.
        ScreensManager.instance.HideScreen(ScreensManager.SCREEN.GARAGE);
        ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.MAIN);
        GameStatistics.OnTutorialFinished();
    }

    void OnLevelUpScreenHide(ScreensManager.SCREEN screen)
    {
        // Other screens hiding are ignored; once the stage advances, the handler unsubscribes
        // itself.
        if (screen == ScreensManager.SCREEN.POPUP_LEVEL_UP && stage == STAGE.UPGRADE_SHOP)
        {
            stage = STAGE.TUTORIAL_COMPLETE;
            UpdateTutorial();
            ScreensManager.instance.OnScreenHide -= OnLevelUpScreenHide;
        }
    }
}
