using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's jobs: the car shop, XP levels, daily and level-up cards, the screen stack, the quality
/// level, and a car's nitro. Only the scene objects each path reads are built.
/// </summary>
public class MenuTests : GameTest
{
	// MainMenuManager's Awake needs the whole menu scene, so it sleeps on an inactive object that holds
	// what these paths read from it: the shop grid, the garage car (CarData, CarDurabilityModel).
	static MainMenuManager Menu()
	{
		GameObject go = new GameObject("MainMenu");
		go.SetActive(false);
		MainMenuManager menu = go.AddComponent<MainMenuManager>();
		menu.carShopGridMng = go.AddComponent<CarSwitchGridManager>();
		menu.car = new GameObject("car");
		menu.car.transform.parent = go.transform;
		menu.car.AddComponent<CarDurabilityModel>().carData = menu.car.AddComponent<CarData>();
		MainMenuManager.menuManagerInstance = menu;
		return menu;
	}

	// The shop shows the car the player picked in the grid, as MainMenuManager.ChangePreviewCar does.
	static void Preview(MainMenuManager menu, S.CarModel model)
	{
		menu.SetPreviewModel(model);
		menu.car.GetComponent<CarData>().Car = Global.Server.GetCarByModel(model) ?? Global.Server.CreateDefaultCar(model);
	}

	static CarPurchaseManager Shop(MainMenuManager menu, List<string> said)
	{
		CarPurchaseManager shop = new GameObject("Shop").AddComponent<CarPurchaseManager>();
		shop.carData = menu.car.GetComponent<CarData>();
		shop.slotInfo = new GameObject("SlotInfo").AddComponent<ShopSlotInfo>();
		shop.slotInfo.transform.parent = menu.transform;
		shop.OnLevelLocked += (mdl, level, playerLevel) => said.Add("locked " + mdl + " " + level + " " + playerLevel);
		shop.OnTryBuyNoSlots += (mdl, type) => said.Add("no slots " + mdl);
		shop.OnNothEnoughMoney += (mdl, type) => said.Add("no money " + mdl);
		shop.OnTryBuy += (mdl, type) => said.Add("buy " + mdl);
		shop.OnTrySellCar += (mdl, reward) => said.Add("sell " + mdl + " for " + reward);
		shop.OnSwitchCar += mdl => said.Add("switched " + mdl);
		EngineLoop.Step();
		return shop;
	}

	static void Own(params S.CarModel[] models)
	{
		foreach (S.CarModel model in models)
		{
			Global.UserProfile.cars.Add(Global.Server.CreateDefaultCar(model));
		}
	}

	[Fact]
	public void TryBuyCarAnswersWithTheFirstCheckThatFails()
	{
		GamePlayer.Boot(this.dataPath);
		List<string> said = new List<string>();
		CarPurchaseManager shop = Shop(Menu(), said);

		shop.TryBuyCar(S.CarModel.NUM2_PLAYER_CLASS1, MONEY_TYPE.INGAME);
		shop.TryBuyCar(S.CarModel.NUM1_PLAYER_CLASS1, MONEY_TYPE.INGAME);
		Global.MoneySystem.AddIngame(5000);
		shop.TryBuyCar(S.CarModel.NUM1_PLAYER_CLASS1, MONEY_TYPE.INGAME);
		Global.UserProfile.GarageSize.val = 0;
		shop.TryBuyCar(S.CarModel.NUM1_PLAYER_CLASS1, MONEY_TYPE.INGAME);
		Assert.Equal(new[] { "locked NUM2_PLAYER_CLASS1 2 1", "no money NUM1_PLAYER_CLASS1", "buy NUM1_PLAYER_CLASS1", "no slots NUM1_PLAYER_CLASS1" }, said);
	}

	[Fact]
	public void BuyingACarPaysItsPriceAndMakesItTheSavedActiveCar()
	{
		GamePlayer.Boot(this.dataPath);
		List<string> said = new List<string>();
		MainMenuManager menu = Menu();
		CarPurchaseManager shop = Shop(menu, said);
		Global.MoneySystem.AddIngame(6000);
		Preview(menu, S.CarModel.NUM1_PLAYER_CLASS1);

		shop.ProcessCarPurchase(S.CarModel.NUM1_PLAYER_CLASS1, MONEY_TYPE.INGAME);
		Assert.Equal(1000, Global.MoneySystem.GetMoney().Ingame);
		Assert.Equal(new[] { "switched NUM1_PLAYER_CLASS1" }, said);
		EngineLoop.Step(200);

		EngineLoop.Reset();
		GamePlayer.Boot(this.dataPath);
		Assert.Equal(S.CarModel.NUM1_PLAYER_CLASS1, Global.UserProfile.activeCar);
		Assert.NotNull(Global.Server.GetCarByModel(S.CarModel.NUM1_PLAYER_CLASS1));
	}

	[Fact]
	public void SellingPaysThirtyPercentOfThePriceAndRemovesTheCar()
	{
		GamePlayer.Boot(this.dataPath);
		List<string> said = new List<string>();
		MainMenuManager menu = Menu();
		CarPurchaseManager shop = Shop(menu, said);
		Own(S.CarModel.MERCEDES_S65_AMG_COUPE, S.CarModel.NUM1_PLAYER_CLASS1);
		Preview(menu, S.CarModel.NUM1_PLAYER_CLASS1);
		S.CarModel changed = S.CarModel.NONE;
		shop.OnCarChanged += mdl => changed = mdl;

		shop.TrySellCar(S.CarModel.NUM1_PLAYER_CLASS1);
		shop.ProcessCarSell(S.CarModel.NUM1_PLAYER_CLASS1);
		Assert.Equal(new[] { "sell NUM1_PLAYER_CLASS1 for 1500" }, said);
		Assert.Equal(1500, Global.MoneySystem.GetMoney().Ingame);
		Assert.Null(Global.Server.GetCarByModel(S.CarModel.NUM1_PLAYER_CLASS1));
		Assert.Equal(S.CarModel.NUM1_PLAYER_CLASS1, changed);

		shop.ProcessCarSell(S.CarModel.NUM1_PLAYER_CLASS1);
		Assert.Equal(1500, Global.MoneySystem.GetMoney().Ingame);
	}

	[Fact]
	public void SwitchingTakesOnlyAnOwnedCar()
	{
		GamePlayer.Boot(this.dataPath);
		List<string> said = new List<string>();
		MainMenuManager menu = Menu();
		CarPurchaseManager shop = Shop(menu, said);
		Own(S.CarModel.MERCEDES_S65_AMG_COUPE, S.CarModel.NUM1_PLAYER_CLASS1);

		Preview(menu, S.CarModel.NUM1_PLAYER_CLASS1);
		shop.TrySwitchCar(S.CarModel.NUM1_PLAYER_CLASS1);
		Preview(menu, S.CarModel.NUM2_PLAYER_CLASS1);
		shop.TrySwitchCar(S.CarModel.NUM2_PLAYER_CLASS1);
		Assert.Equal(S.CarModel.NUM1_PLAYER_CLASS1, Global.UserProfile.activeCar);
		Assert.Equal(new[] { "switched NUM1_PLAYER_CLASS1" }, said);
	}

	[Fact]
	public void ReachingTheNextLevelsExpRaisesOneNoticeALevel()
	{
		GamePlayer.Boot(this.dataPath);
		ExpModel exp = Global.ExpModel;
		int levelUps = 0;
		List<bool> blink = new List<bool>();
		exp.OnChangeLevel += () => levelUps++;
		exp.OnNotifyLevelUpChanged += on => blink.Add(on);

		exp.Exp = 99;
		Assert.Equal(0, levelUps);
		exp.Exp += 151;
		Assert.Equal(3, exp.Level.val);
		Assert.Equal(1, levelUps);
		exp.OnNewLevelNotified();
		Assert.True(exp.IsNeedToNotifyNewLevel);
		exp.OnNewLevelNotified();
		Assert.False(exp.IsNeedToNotifyNewLevel);
		Assert.Equal(new[] { true, true, false }, blink);
	}

	[Fact]
	public void QualityTheProfileHoldsIsAppliedAtEveryStart()
	{
		QualitySettings.SetQualityLevel(5, false);
		GamePlayer.Boot(this.dataPath);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		QualityLevel told = QualityLevel.Fantastic;
		Global.instance.qualitySettingsManager.OnChangeQuality += level => told = level;
		Global.instance.qualitySettingsManager.SetQualityByUserChoice(0);
		Assert.Equal(QualityLevel.Fastest, told);
		EngineLoop.Step(200);

		EngineLoop.Reset();
		QualitySettings.SetQualityLevel(5, false);
		GamePlayer.Boot(this.dataPath);
		EngineLoop.Step();
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	// A panel of the menu scene; its Awake registers it with the ScreensManager.
	static CustomPanelManager Panel(ScreensManager.SCREEN id)
	{
		GameObject go = new GameObject(id.ToString());
		go.SetActive(false);
		CustomPanelManager panel = go.AddComponent<CustomPanelManager>();
		panel.id = id;
		panel.windowRoot = go;
		panel.isDeleteOnHide = false;
		go.SetActive(true);
		return panel;
	}

	static ScreensManager Screens()
	{
		Menu();
		GameObject go = new GameObject("UI");
		ScreensManager screens = go.AddComponent<ScreensManager>();
		screens.centerAnchor = new GameObject("Center").transform;
		screens.darkBGPrefab = (GameObject)Resources.Load("DarkBG", typeof(GameObject));
		screens.backButton = Panel(ScreensManager.SCREEN.NULL);
		screens.backButton.gameObject.AddComponent<MainMenuBackButton>();
		// A popup is a prefab: the list holds it, each show gets a copy.
		GameObject prefab = (GameObject)Resources.Load("PopupOk", typeof(GameObject));
		CustomPanelManager popup = prefab.AddComponent<CustomPanelManager>();
		popup.id = ScreensManager.SCREEN.POPUP_OK;
		popup.isPopUp = true;
		popup.windowRoot = prefab;
		screens.popups.Add(popup);
		return screens;
	}

	static GameObject ShowButton(ScreensManager.SCREEN id)
	{
		GameObject go = new GameObject("Button" + id);
		BaseButton button = go.AddComponent<BaseButton>();
		button.btnType = BaseButton.BUTTON_TYPE.SHOW;
		button.invokeScreenID = id;
		return go;
	}

	[Fact]
	public void MenuButtonsStackScreensAndBackReturnsToTheOneBelow()
	{
		GamePlayer.Boot(this.dataPath);
		ScreensManager screens = Screens();
		CustomPanelManager main = Panel(ScreensManager.SCREEN.MAIN);
		CustomPanelManager garage = Panel(ScreensManager.SCREEN.GARAGE);
		GameObject toMain = ShowButton(ScreensManager.SCREEN.MAIN);
		GameObject toGarage = ShowButton(ScreensManager.SCREEN.GARAGE);
		foreach (GameObject click in new[] { toMain, toGarage, toMain })
		{
			EngineLoop.Step(2);
			click.SendMessage("OnClick");
		}
		CustomPanelManager popup = screens.ShowScreen(ScreensManager.SCREEN.POPUP_OK);
		EngineLoop.Step(2);
		Assert.Same(screens.centerAnchor, popup.transform.parent);
		Assert.Equal(2, screens.centerAnchor.childCount);
		Assert.True(main.gameObject.activeSelf);
		Assert.False(garage.gameObject.activeSelf);
		Assert.True(screens.backButton.gameObject.activeSelf);
		Assert.Null(screens.ShowScreen(ScreensManager.SCREEN.BANK));

		screens.backButton.SendMessage("OnClick");
		EngineLoop.Step(2);
		Assert.False(screens.IsAnyPopupOpened);
		Assert.Null(screens.centerAnchor.Find("DarkBG(Clone)"));
		Assert.Same(main, screens.GetActiveScreen());
		screens.backButton.SendMessage("OnClick");
		EngineLoop.Step(2);
		Assert.Same(garage, screens.GetActiveScreen());
		Assert.True(garage.gameObject.activeSelf);
		Assert.False(main.gameObject.activeSelf);
		Assert.False(screens.backButton.gameObject.activeSelf);
	}

	[Fact]
	public void HideAllClearsScreensAndPopupsBeforeALevelLoads()
	{
		GamePlayer.Boot(this.dataPath);
		ScreensManager screens = Screens();
		CustomPanelManager main = Panel(ScreensManager.SCREEN.MAIN);
		screens.ShowScreen(ScreensManager.SCREEN.MAIN);
		screens.ShowScreen(ScreensManager.SCREEN.POPUP_OK);
		List<ScreensManager.SCREEN> hidden = new List<ScreensManager.SCREEN>();
		screens.OnScreenHide += id => hidden.Add(id);

		screens.HideAll();
		EngineLoop.Step(2);
		Assert.Null(screens.GetActiveScreen());
		Assert.False(screens.IsAnyPopupOpened);
		Assert.False(main.gameObject.activeSelf);
		Assert.Null(screens.centerAnchor.Find("DarkBG(Clone)"));
		Assert.Equal(new[] { ScreensManager.SCREEN.MAIN, ScreensManager.SCREEN.POPUP_OK }, hidden);
	}

	// A card as the card prefab holds it: the button under the card's root, its prize icon and text.
	static CardButton Card(CardsManagerBase manager)
	{
		GameObject root = new GameObject("card");
		GameObject go = new GameObject("button");
		go.transform.parent = root.transform;
		CardButton card = go.AddComponent<CardButton>();
		card.bg = go.AddComponent<UISprite>();
		go.AddComponent<UIButtonColor>();
		go.AddComponent<BoxCollider>();
		card.prizeSprite = NGUITools.AddWidget<UISprite>(go);
		card.label = NGUITools.AddWidget<UILabel>(go);
		manager.AddCard(root);
		return card;
	}

	// Whatever prize is drawn, one of these grows.
	static string Wealth()
	{
		S.Player player = Global.UserProfile.player;
		return player.Ingame.val + " " + player.Real.val + " " + Global.GasModel.CurrentGasAmount + " " + player.nitroAmount.val + " " + player.activeBankOffer;
	}

	[Fact]
	public void DailyCardsOpenEachChoiceAndTheRestWithTheLastChoice()
	{
		GamePlayer.Boot(this.dataPath);
		Own(S.CarModel.NUM1_PLAYER_CLASS1);
		Preview(Menu(), S.CarModel.NUM1_PLAYER_CLASS1);
		CardsManagerDaily daily = new GameObject("Cards").AddComponent<CardsManagerDaily>();
		EngineLoop.Step();
		daily.NumCardsCanOpen = 2;
		CardButton[] cards = { Card(daily), Card(daily), Card(daily) };
		List<string> texts = new List<string>();
		int chosen = 0;
		CardButton last = null;
		daily.OnCardStateChanged += text => texts.Add(text);
		daily.OnCardChoosed += card => chosen++;
		daily.OnAllCardsOpened += card => last = card;
		string before = Wealth();

		cards[0].SendMessage("OnClick");
		Assert.Equal(CARD_STATE.OPENED, cards[0].State);
		Assert.StartsWith("card_", cards[0].prizeSprite.spriteName);
		Assert.NotEqual(before, Wealth());
		cards[0].SendMessage("OnClick");
		Assert.Single(texts);
		Assert.Null(last);

		cards[1].SendMessage("OnClick");
		Assert.Equal(CARD_STATE.OPENED, cards[2].State);
		Assert.Equal(CARD_STATE.CHOOSED, cards[1].State);
		EngineLoop.Step(101);
		Assert.Equal(CARD_STATE.OPENED, cards[1].State);
		Assert.Same(cards[1], last);
		Assert.Equal(2, texts.Count);
		Assert.Equal(2, chosen);
	}

	[Fact]
	public void LevelUpCardOpensAfterTheOthersShowWhatTheyHeld()
	{
		GamePlayer.Boot(this.dataPath);
		ScreensManager screens = Screens();
		Own(S.CarModel.NUM1_PLAYER_CLASS1);
		Preview(MainMenuManager.menuManagerInstance, S.CarModel.NUM1_PLAYER_CLASS1);
		CardsManager levelUp = new GameObject("Cards").AddComponent<CardsManager>();
		EngineLoop.Step();
		CardButton[] cards = { Card(levelUp), Card(levelUp), Card(levelUp) };
		CardButton last = null;
		levelUp.OnAllCardsOpened += card => last = card;

		cards[2].SendMessage("OnClick");
		EngineLoop.Step(8);
		Assert.Equal(CARD_STATE.OPENED, cards[0].State);
		Assert.Equal(CARD_STATE.CHOOSED, cards[2].State);
		Assert.False(screens.backButton.gameObject.activeSelf);
		EngineLoop.Step(101);
		Assert.Equal(CARD_STATE.OPENED, cards[2].State);
		Assert.Same(cards[2], last);
	}

	[Fact]
	public void NitroBoostDrainsTheTankAndRefillsAfterTheCooldown()
	{
		GamePlayer.Boot(this.dataPath);
		GameObject go = new GameObject("bot");
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<PhotonView>();
		go.AddComponent<CarData>().Car = Global.Server.CreateDefaultCar(S.CarModel.NUM1_PLAYER_CLASS1);
		CarModeSwitcher mode = go.AddComponent<CarModeSwitcher>();
		mode.botComponents = new List<Behaviour>();
		mode.Init(CarMode.BOT_MINE);
		CarNetworkSync sync = go.AddComponent<CarNetworkSync>();
		sync.PlayerData.nitroCharges = 2;
		CarTuningManager tuning = go.AddComponent<CarTuningManager>();
		CarNitro nitro = go.AddComponent<CarNitro>();
		nitro.carMode = mode;
		nitro.carSyncData = sync;
		nitro.car = go.AddComponent<PlayerCar2>();
		nitro.carSkids = go.AddComponent<CarSkidmarks>();
		nitro.carEngineSound = go.AddComponent<CarEngineSound>();
		// The bot's mode switches these off: only the nitro's own path runs.
		nitro.car.enabled = nitro.carSkids.enabled = nitro.carEngineSound.enabled = false;
		nitro.nitroStart = go.AddComponent<AudioSource>();
		nitro.nitroStop = go.AddComponent<AudioSource>();
		float share = -1;
		nitro.onNitroValueChanged += value => share = value;
		// The tuning manager reports the car's parameters ready.
		tuning.OnParametersInit();
		Assert.True(EngineLoop.RunUntil(() => nitro.IsCanUse, 200));

		nitro.TryToBoost();
		Assert.True(nitro.car.turbo);
		EngineLoop.Step(75);
		Assert.InRange(share, 0.45f, 0.55f);
		Assert.True(EngineLoop.RunUntil(() => !nitro.IsActive, 100));
		Assert.False(nitro.car.turbo);
		EngineLoop.Step(200);
		Assert.Equal(0f, share);
		Assert.True(EngineLoop.RunUntil(() => nitro.IsCanUse, 100));
		Assert.Equal(1, nitro.NitroAmount);
	}
}
