using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The menu's jobs (car shop, XP, cards, screens, quality, tutorial, campaign, options, bank, repair, level loads) and a car's nitro; tests build only the scene objects a path reads.
public class MenuTests : GameTest
{
	// MainMenuManager's Awake needs the whole menu scene, so it sleeps on an inactive object holding
	// what these paths read from it: the shop grid and the garage car.
	internal static MainMenuManager Menu()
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

	// The garage car shows the picked model, as MainMenuManager.ChangePreviewCar does.
	internal static void Preview(S.CarModel model)
	{
		MainMenuManager.menuManagerInstance.SetPreviewModel(model);
		MainMenuManager.menuManagerInstance.car.GetComponent<CarData>().Car = Global.Server.GetCarByModel(model) ?? Global.Server.CreateDefaultCar(model);
	}

	static void Own(S.CarModel model)
	{
		Global.UserProfile.cars.Add(Global.Server.CreateDefaultCar(model));
	}

	static CarPurchaseManager Shop(List<string> said)
	{
		MainMenuManager menu = Menu();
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

	[Fact]
	public void BuyingChecksLevelMoneyAndSlotsThenPaysAndKeepsTheCarActive()
	{
		GamePlayer.Boot(this.dataPath);
		List<string> said = new List<string>();
		CarPurchaseManager shop = Shop(said);
		shop.TryBuyCar(S.CarModel.NUM2_PLAYER_CLASS1, MONEY_TYPE.INGAME);
		shop.TryBuyCar(S.CarModel.NUM1_PLAYER_CLASS1, MONEY_TYPE.INGAME);
		Global.MoneySystem.AddIngame(6000);
		shop.TryBuyCar(S.CarModel.NUM1_PLAYER_CLASS1, MONEY_TYPE.INGAME);
		Preview(S.CarModel.NUM1_PLAYER_CLASS1);
		shop.ProcessCarPurchase(S.CarModel.NUM1_PLAYER_CLASS1, MONEY_TYPE.INGAME);
		Global.UserProfile.GarageSize.val = 1;
		shop.TryBuyCar(S.CarModel.MERCEDES_S65_AMG_COUPE, MONEY_TYPE.INGAME);
		Assert.Equal(new[] { "locked NUM2_PLAYER_CLASS1 2 1", "no money NUM1_PLAYER_CLASS1", "buy NUM1_PLAYER_CLASS1",
			"switched NUM1_PLAYER_CLASS1", "no slots MERCEDES_S65_AMG_COUPE" }, said);
		Assert.Equal(1000, Global.MoneySystem.GetMoney().Ingame);
		EngineLoop.Step(200);

		EngineLoop.Reset();
		GamePlayer.Boot(this.dataPath);
		Assert.Equal(S.CarModel.NUM1_PLAYER_CLASS1, Global.UserProfile.activeCar);
		Assert.NotNull(Global.Server.GetCarByModel(S.CarModel.NUM1_PLAYER_CLASS1));
	}

	[Fact]
	public void SwitchingAndSellingTakeOnlyAnOwnedCar()
	{
		GamePlayer.Boot(this.dataPath);
		List<string> said = new List<string>();
		CarPurchaseManager shop = Shop(said);
		shop.OnCarChanged += mdl => said.Add("changed " + mdl);
		Own(S.CarModel.MERCEDES_S65_AMG_COUPE);
		Own(S.CarModel.NUM1_PLAYER_CLASS1);
		foreach (S.CarModel model in new[] { S.CarModel.NUM2_PLAYER_CLASS1, S.CarModel.NUM1_PLAYER_CLASS1 })
		{
			Preview(model);
			shop.TrySwitchCar(model);
		}
		Assert.Equal(S.CarModel.NUM1_PLAYER_CLASS1, Global.UserProfile.activeCar);

		Preview(S.CarModel.MERCEDES_S65_AMG_COUPE);
		shop.TrySellCar(S.CarModel.MERCEDES_S65_AMG_COUPE);
		shop.ProcessCarSell(S.CarModel.MERCEDES_S65_AMG_COUPE);
		shop.ProcessCarSell(S.CarModel.MERCEDES_S65_AMG_COUPE);
		Assert.Equal(new[] { "switched NUM1_PLAYER_CLASS1", "changed NUM1_PLAYER_CLASS1", "sell MERCEDES_S65_AMG_COUPE for 4500",
			"changed MERCEDES_S65_AMG_COUPE" }, said);
		Assert.Equal(4500, Global.MoneySystem.GetMoney().Ingame);
		Assert.Null(Global.Server.GetCarByModel(S.CarModel.MERCEDES_S65_AMG_COUPE));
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
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	// A panel of the menu scene; its Awake registers it with the ScreensManager.
	internal static CustomPanelManager Panel(ScreensManager.SCREEN id)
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
		return Ui();
	}

	internal static ScreensManager Ui()
	{
		ScreensManager screens = new GameObject("UI").AddComponent<ScreensManager>();
		screens.centerAnchor = new GameObject("Center").transform;
		screens.darkBGPrefab = (GameObject)Resources.Load("DarkBG", typeof(GameObject));
		screens.backButton = Panel(ScreensManager.SCREEN.NULL);
		screens.backButton.gameObject.AddComponent<MainMenuBackButton>();
		// A popup is a prefab in the list; each show gets a copy.
		GameObject prefab = (GameObject)Resources.Load("PopupOk", typeof(GameObject));
		CustomPanelManager popup = prefab.AddComponent<CustomPanelManager>();
		popup.id = ScreensManager.SCREEN.POPUP_OK;
		popup.isPopUp = true;
		popup.windowRoot = prefab;
		screens.popups.Add(popup);
		return screens;
	}

	[Fact]
	public void MenuButtonsStackScreensAndBackReturnsToTheOneBelow()
	{
		GamePlayer.Boot(this.dataPath);
		ScreensManager screens = Screens();
		CustomPanelManager main = Panel(ScreensManager.SCREEN.MAIN);
		CustomPanelManager garage = Panel(ScreensManager.SCREEN.GARAGE);
		foreach (ScreensManager.SCREEN id in new[] { ScreensManager.SCREEN.MAIN, ScreensManager.SCREEN.GARAGE, ScreensManager.SCREEN.MAIN })
		{
			BaseButton button = new GameObject("Button").AddComponent<BaseButton>();
			button.btnType = BaseButton.BUTTON_TYPE.SHOW;
			button.invokeScreenID = id;
			EngineLoop.Step(2);
			button.SendMessage("OnClick");
		}
		CustomPanelManager popup = screens.ShowScreen(ScreensManager.SCREEN.POPUP_OK);
		EngineLoop.Step(2);
		Assert.Same(screens.centerAnchor, popup.transform.parent);
		Assert.NotNull(screens.centerAnchor.Find("DarkBG(Clone)"));
		Assert.True(main.gameObject.activeSelf);
		Assert.False(garage.gameObject.activeSelf);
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

	// The UI root as NGUI lays it out: its camera (the main one, drawing the UI layer) beside the
	// anchors, a window over the right half of the view and a widget anchored at its middle.
	[Fact]
	public void AWindowAndItsWidgetUnderTheUiRootTakeTheCameraThatDrawsTheirLayer()
	{
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		GameObject camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.transform.parent = root.transform;
		camera.AddComponent<Camera>().orthographic = true;
		camera.GetComponent<Camera>().orthographicSize = 1f;
		camera.AddComponent<UICamera>();
		GameObject go = new GameObject("Window");
		go.SetActive(false);
		go.transform.parent = root.transform;
		UIWindow window = go.AddComponent<UIWindow>();
		window.side = UIWindow.Side.Right;
		window.size = new Vector2(0.5f, 1f);
		GameObject widget = new GameObject("Widget");
		widget.transform.parent = go.transform;
		widget.AddComponent<UIWindowAnchor>();
		go.SetActive(true);
		EngineLoop.Step(2);

		Rect rect = window.pixelRect;
		Assert.True(rect.xMin < widget.transform.position.x && widget.transform.position.x < rect.xMax);
	}

	// A camera's fade as the car shop runs it between the garage and the shop: each fade ends and
	// says so, also one asked at the level the overlay already holds.
	[Fact]
	public void ACameraFadeEndsAndSaysSoAlsoAtTheLevelTheOverlayHolds()
	{
		GameObject go = new GameObject("ShopCamera");
		go.AddComponent<Camera>();
		ScreenOverlay overlay = go.AddComponent<ScreenOverlay>();
		overlay.intensity = 1f;
		CameraFade fade = go.AddComponent<CameraFade>();
		fade.overlay = overlay;
		List<string> said = new List<string>();
		fade.OnFadeInComplete += () => said.Add("in");
		fade.OnFadeOutComplete += () => said.Add("out");
		fade.FadeOut();
		EngineLoop.Step(2);
		fade.FadeIn();
		Assert.True(EngineLoop.RunUntil(() => !fade.enabled, 500));
		Assert.Equal(new[] { "out", "in" }, said);
	}

	// A tutorial window as its prefab holds it: header, text and the OK button with its caption.
	internal static T TutorialWindow<T>(ScreensManager screens, ScreensManager.SCREEN id) where T : OkPopupWindow
	{
		GameObject prefab = (GameObject)Resources.Load(id.ToString(), typeof(GameObject));
		T window = prefab.AddComponent<T>();
		window.headerText = NGUITools.AddWidget<UILabel>(prefab);
		window.infoText = NGUITools.AddWidget<UILabel>(prefab);
		window.okButton = NGUITools.AddWidget<UISprite>(prefab).gameObject;
		NGUITools.AddWidget<UILabel>(window.okButton);
		CustomPanelManager popup = prefab.AddComponent<CustomPanelManager>();
		popup.id = id;
		popup.isPopUp = true;
		popup.windowRoot = prefab;
		screens.popups.Add(popup);
		return window;
	}

	// The level-up window as its prefab holds it: the cards to pick from and the OK that opens once
	// they are open.
	static void LevelUpWindowPrefab(ScreensManager screens)
	{
		GameObject card = new GameObject("card");
		GameObject button = new GameObject("button");
		button.transform.parent = card.transform;
		CardButton cardButton = button.AddComponent<CardButton>();
		cardButton.bg = button.AddComponent<UISprite>();
		button.AddComponent<UIButtonColor>();
		button.AddComponent<BoxCollider>();
		cardButton.prizeSprite = NGUITools.AddWidget<UISprite>(button);
		cardButton.label = NGUITools.AddWidget<UILabel>(button);

		GameObject prefab = (GameObject)Resources.Load(ScreensManager.SCREEN.POPUP_LEVEL_UP.ToString(), typeof(GameObject));
		LevelUpWindow window = prefab.AddComponent<LevelUpWindow>();
		window.headerText = NGUITools.AddWidget<UILabel>(prefab);
		window.infoText = NGUITools.AddWidget<UILabel>(prefab);
		window.levelInfo = NGUITools.AddWidget<UILabel>(prefab);
		window.tellFriendsCheckbox = prefab.AddComponent<UICheckbox>();
		window.tellFriendsCheckbox.isChecked = false;
		window.okButton = NGUITools.AddWidget<UISprite>(prefab).gameObject.AddComponent<UIEventListener>();
		window.okButton.gameObject.AddComponent<BoxCollider>();
		window.cardsManager = prefab.AddComponent<CardsManager>();
		window.cardBtnPrefab = card;
		window.cardBtnPlace = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			window.cardBtnPlace[i] = new GameObject("place_" + i).transform;
			window.cardBtnPlace[i].parent = prefab.transform;
		}
		CustomPanelManager popup = prefab.AddComponent<CustomPanelManager>();
		popup.id = ScreensManager.SCREEN.POPUP_LEVEL_UP;
		popup.isPopUp = true;
		popup.windowRoot = prefab;
		screens.popups.Add(popup);
	}

	// The menu scene as the tutorial meets it at each load: the screens with the tutorial and level-up
	// windows, the car purchases, the garage car with the tuning of the active car (the garage gives a
	// new profile the tutorial car), the level-up view and the panels' models. The garage car's
	// controller sleeps on the menu object as well (its Start needs the garage's panels).
	static ScreensManager TutorialMenu()
	{
		CarPurchaseManager purchases = Shop(new List<string>());
		grgCar.instance = MainMenuManager.menuManagerInstance.gameObject.AddComponent<grgCar>();
		grgCar.instance.carData = purchases.carData;
		grgCar.instance.carTuningMng = purchases.carData.gameObject.AddComponent<CarTuningManager>();
		MainMenuManager.instance = MainMenuManager.menuManagerInstance.gameObject;
		// The garage's parts shop, which keeps the chosen upgrade stage.
		GameObject shop = new GameObject("Shop");
		shop.SetActive(false);
		shop.AddComponent<ShopDispatcher>();
		PartsShopManager parts = shop.AddComponent<PartsShopManager>();
		parts.buyPanel = new GameObject("BuyPanel");
		parts.stageStepper = new GameObject("StageStepper");
		shop.SetActive(true);
		ScreensManager screens = Ui();
		TutorialUsernamePopupWindow naming = TutorialWindow<TutorialUsernamePopupWindow>(screens, ScreensManager.SCREEN.TUTORIAL_WINDOW_TEXT_FIELD);
		naming.textField = NGUITools.AddWidget<UILabel>(naming.gameObject);
		naming.warningTextfield = NGUITools.AddWidget<UILabel>(naming.gameObject);
		TutorialWindow<TutorialPopupWindow>(screens, ScreensManager.SCREEN.TUTORIAL_WINDOW);
		LevelUpWindowPrefab(screens);
		foreach (ScreensManager.SCREEN id in new[] { ScreensManager.SCREEN.MAIN, ScreensManager.SCREEN.GARAGE, ScreensManager.SCREEN.CAR_SWITCH, ScreensManager.SCREEN.NITRO_SHOP })
		{
			Panel(id);
		}
		new GameObject("LevelUpView").AddComponent<LevelUpView>();

		Preview(Global.Server.GetOrCreatePlayerCar().model);
		GameObject body = new GameObject("body");
		CarTuningSetup setup = body.AddComponent<CarTuningSetup>();
		setup.carModel = Global.UserProfile.activeCar;
		setup.Init(purchases.carData);
		grgCar.instance.carTuningMng.SetCar(body);

		GameObject root = new GameObject("UI Root");
		root.SetActive(false);
		MainMenuViewModel models = root.AddComponent<MainMenuViewModel>();
		models.View = root.AddComponent<NguiRootContext>();
		root.SetActive(true);
		EngineLoop.Step(2);
		return screens;
	}

	// A tutorial race as its scene runs it: the player drives to the finish ahead of the bots, and the
	// results screen's OK goes back to the menu.
	static void WinTutorialRace(string track)
	{
		WaypointAgent player = RaceTests.RaceScene(track);
		RaceTests.Drive(player, 1 + 8 * Main.instance.raceController.TotalLaps);
		EngineLoop.Step(10);
		// What the OK button's listener runs.
		Main.instance.resultsScreen.SendMessage("ExitToMenu");
		EngineLoop.Step();
	}

	// Clicks through the tutorial window's pages and returns them; the last click runs the stage's callback.
	static List<string> ReadTutorialWindow(ScreensManager screens, string label)
	{
		EngineLoop.Step(2);
		TutorialPopupWindow window = screens.centerAnchor.GetComponentsInChildren<TutorialPopupWindow>().Last();
		Assert.Equal(label, window.headerText.text);
		List<string> pages = new List<string>();
		while (window && window.infoText.text != pages.LastOrDefault())
		{
			pages.Add(window.infoText.text);
			window.okButton.SendMessage("OnClick");
		}
		return pages;
	}

	[Fact]
	public void TutorialFromANewProfileRunsToItsEndAndTheProfileIsSaved()
	{
		Application.platform = RuntimePlatform.Android;
		GamePlayer.Boot(this.dataPath);
		ScreensManager screens = TutorialMenu();
		// The main screen shows the tutorial's stage.
		Global.TutorialManager.UpdateTutorial();
		EngineLoop.Step(2);
		TutorialUsernamePopupWindow naming = screens.centerAnchor.GetComponentInChildren<TutorialUsernamePopupWindow>();
		naming.textField.text = "Racer";
		naming.okButton.SendMessage("OnClick");
		EngineLoop.Step(2);

		TutorialPopupWindow greeting = screens.centerAnchor.GetComponentInChildren<TutorialPopupWindow>();
		Assert.Equal("Welcome", greeting.headerText.text);
		Assert.Equal("Welcome! Here is a car for your first race.", greeting.infoText.text);
		greeting.okButton.SendMessage("OnClick");
		Assert.Equal("Win races to earn money and buy your own car.", greeting.infoText.text);
		greeting.okButton.SendMessage("OnClick");
		Assert.Equal(RacingMode.TUTORIAL_RACE, Global.instance.mode);
		Assert.True(Global.TutorialManager.IsFirstRace());

		WinTutorialRace("track_nascar");
		screens = TutorialMenu();
		Global.TutorialManager.UpdateTutorial();
		ReadTutorialWindow(screens, "Race done");
		// The texts the code formats show their values: the dearest class E car's price in the settings, the car bought.
		Assert.Equal("Here is 15000 to buy your own car in the car shop.", ReadTutorialWindow(screens, "Car shop")[0]);
		// The shop's pick and the confirm window of its buy button.
		Preview(S.CarModel.NUM1_PLAYER_CLASS1);
		CarPurchaseManager.instance.ProcessCarPurchase(S.CarModel.NUM1_PLAYER_CLASS1, MONEY_TYPE.INGAME);
		Assert.Equal("Car 1, class 1 is yours now. Let's race!", ReadTutorialWindow(screens, "Your car")[0]);
		ReadTutorialWindow(screens, "Nitro");
		// The nitro shop's article and its confirm window.
		NitroConsumableContext nitro = MainMenuContext.instance.NitroConsumable;
		nitro.NitroArticles.GetItem(0).Buy();
		nitro.model.OnBuyConfirm();
		ReadTutorialWindow(screens, "Nitro");

		WinTutorialRace("track_sandy");
		screens = TutorialMenu();
		Global.TutorialManager.UpdateTutorial();
		ReadTutorialWindow(screens, "Upgrades");
		// The garage's buy button for the first upgrade and its confirm window.
		CarTuningManager tuning = grgCar.instance.carTuningMng;
		tuning.OnBuyPart += (element, moneyType, level) => tuning.BuyPart(element, moneyType, level);
		Assert.Equal(1, Global.ExpModel.Level.val);
		grgCar.instance.TryBuyPart(S.TuningCat.engine, MONEY_TYPE.INGAME, 1);
		Assert.Equal(2, Global.ExpModel.Level.val);
		EngineLoop.Step(2);
		LevelUpWindow levelUp = screens.centerAnchor.GetComponentInChildren<LevelUpWindow>();
		levelUp.GetComponentInChildren<CardButton>().SendMessage("OnClick");
		EngineLoop.Step(120);
		levelUp.okButton.SendMessage("OnClick");
		ReadTutorialWindow(screens, "Well done");
		Assert.False(Global.TutorialManager.IsTutorialActive());
		EngineLoop.Step(200);

		EngineLoop.Reset();
		GamePlayer.Boot(this.dataPath);
		Assert.Equal(2, Global.ExpModel.Level.val);
		S.Car car = Assert.Single(Global.UserProfile.cars);
		Assert.Equal(S.CarModel.NUM1_PLAYER_CLASS1, car.model);
		Assert.Contains(car.ownedParts, part => part.category == S.TuningCat.engine);
	}

	// A card as its prefab holds it: the button under the card's root, the prize icon and text. The
	// player owns a car (a money prize scales with it) that the garage shows (a repair prize reads it).
	static CardButton[] Cards(CardsManagerBase manager)
	{
		Own(S.CarModel.NUM1_PLAYER_CLASS1);
		Preview(S.CarModel.NUM1_PLAYER_CLASS1);
		EngineLoop.Step();
		CardButton[] cards = new CardButton[3];
		for (int i = 0; i < cards.Length; i++)
		{
			GameObject go = new GameObject("button");
			go.transform.parent = new GameObject("card_" + i).transform;
			cards[i] = go.AddComponent<CardButton>();
			cards[i].bg = go.AddComponent<UISprite>();
			go.AddComponent<UIButtonColor>();
			go.AddComponent<BoxCollider>();
			cards[i].prizeSprite = NGUITools.AddWidget<UISprite>(go);
			cards[i].label = NGUITools.AddWidget<UILabel>(go);
			manager.AddCard(go.transform.parent.gameObject);
		}
		return cards;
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
		Menu();
		CardsManagerDaily daily = new GameObject("Cards").AddComponent<CardsManagerDaily>();
		CardButton[] cards = Cards(daily);
		daily.NumCardsCanOpen = 2;
		List<string> said = new List<string>();
		CardButton last = null;
		daily.OnCardStateChanged += text => said.Add("opened");
		daily.OnCardChoosed += card => said.Add("chosen");
		daily.OnAllCardsOpened += card => last = card;
		string before = Wealth();

		cards[0].SendMessage("OnClick");
		cards[0].SendMessage("OnClick");
		Assert.Equal(CARD_STATE.OPENED, cards[0].State);
		Assert.StartsWith("card_", cards[0].prizeSprite.spriteName);
		Assert.NotEqual(before, Wealth());
		Assert.Null(last);
		cards[1].SendMessage("OnClick");
		Assert.Equal(CARD_STATE.OPENED, cards[2].State);
		Assert.Equal(CARD_STATE.CHOOSED, cards[1].State);
		EngineLoop.Step(101);
		Assert.Equal(CARD_STATE.OPENED, cards[1].State);
		Assert.Same(cards[1], last);
		Assert.Equal(new[] { "chosen", "opened", "chosen", "opened" }, said);
	}

	[Fact]
	public void LevelUpCardOpensAfterTheOthersShowWhatTheyHeld()
	{
		GamePlayer.Boot(this.dataPath);
		ScreensManager screens = Screens();
		CardsManager levelUp = new GameObject("Cards").AddComponent<CardsManager>();
		CardButton[] cards = Cards(levelUp);
		CardButton last = null;
		levelUp.OnAllCardsOpened += card => last = card;

		cards[2].SendMessage("OnClick");
		EngineLoop.Step(8);
		Assert.Equal(CARD_STATE.OPENED, cards[0].State);
		Assert.Equal(CARD_STATE.CHOOSED, cards[2].State);
		Assert.False(screens.backButton.gameObject.activeSelf);
		EngineLoop.Step(101);
		Assert.Same(cards[2], last);
		Assert.Equal(CARD_STATE.OPENED, cards[2].State);
	}

	[Fact]
	public void EachNewClassNoticeSaysTheLevelAndTheClassItOpens()
	{
		GamePlayer.Boot(this.dataPath);
		ScreensManager screens = Screens();
		LevelUpWindowPrefab(screens);
		// The notice's list window as its prefab holds it, with the list of the class's cars.
		OkPopupListWindow list = TutorialWindow<OkPopupListWindow>(screens, ScreensManager.SCREEN.POPUP_LIST_OK);
		list.listTextLabel = NGUITools.AddWidget<UILabel>(list.gameObject);
		list.panel = list.gameObject.AddComponent<UIDraggablePanel>();
		new GameObject("LevelUpView").AddComponent<LevelUpView>();
		// The garage shows the player's car, which the cards' prizes read.
		Own(S.CarModel.NUM1_PLAYER_CLASS1);
		Preview(S.CarModel.NUM1_PLAYER_CLASS1);
		EngineLoop.Step(2);
		List<string> notices = new List<string>();
		foreach (int exp in new[] { 150, 250, 500 })
		{
			// A race's XP reaches the next level; its window closes with OK once its card is open.
			Global.ExpModel.Exp = exp;
			EngineLoop.Step(2);
			LevelUpWindow levelUp = screens.centerAnchor.GetComponentInChildren<LevelUpWindow>();
			levelUp.GetComponentInChildren<CardButton>().SendMessage("OnClick");
			EngineLoop.Step(120);
			levelUp.okButton.SendMessage("OnClick");
			EngineLoop.Step(2);
			foreach (OkPopupListWindow notice in screens.centerAnchor.GetComponentsInChildren<OkPopupListWindow>())
			{
				notices.Add(notice.infoText.text);
				notice.okButton.SendMessage("OnClick");
			}
			EngineLoop.Step(2);
		}
		Assert.Equal(new[] { "Level 3: class Standard is open. New cars:", "Level 4: class Advanced is open. New cars:" }, notices);
	}

	[Fact]
	public void ATankBoughtForRealMoneyShowsFullOnTheCounterAtOnce()
	{
		GamePlayer.Boot(this.dataPath);
		ScreensManager screens = Screens();
		// The gas info window as its prefab holds it: the times, the tank's bar and the buy button.
		GasInfoWindow info = TutorialWindow<GasInfoWindow>(screens, ScreensManager.SCREEN.GAS_INFO);
		info.timeToNextRefill = NGUITools.AddWidget<UILabel>(info.gameObject);
		info.timeToFullRefill = NGUITools.AddWidget<UILabel>(info.gameObject);
		info.currentGas = NGUITools.AddWidget<UILabel>(info.gameObject);
		info.slider = info.gameObject.AddComponent<UISlider>();
		info.sliderLabel = NGUITools.AddWidget<UILabel>(info.gameObject);
		// The menu's gas counter with its bar and the button over it.
		GameObject go = new GameObject("Gas");
		go.SetActive(false);
		GasView view = go.AddComponent<GasView>();
		view.label = NGUITools.AddWidget<UILabel>(go);
		view.maxValLabel = NGUITools.AddWidget<UILabel>(go);
		view.bar = go.AddComponent<UISlider>();
		view.button = NGUITools.AddWidget<UISprite>(go).gameObject.AddComponent<UIEventListener>();
		go.SetActive(true);
		Global.GasModel.SpentGas(4);
		Global.MoneySystem.AddReal(10);
		EngineLoop.Step(2);

		view.button.SendMessage("OnClick");
		EngineLoop.Step(2);
		screens.centerAnchor.GetComponentInChildren<GasInfoWindow>().okButton.SendMessage("OnClick");
		Assert.Equal("6", view.label.text);
		Assert.Equal(6, Global.MoneySystem.GetMoney().Real);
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
		CarTuningManager tuning = go.AddComponent<CarTuningManager>();
		CarNitro nitro = go.AddComponent<CarNitro>();
		nitro.carMode = mode;
		nitro.carSyncData = go.AddComponent<CarNetworkSync>();
		nitro.carSyncData.PlayerData.nitroCharges = 2;
		// Parts the bot's mode leaves switched off; the nitro only sets their flags.
		nitro.car = go.AddComponent<PlayerCar2>();
		nitro.carSkids = go.AddComponent<CarSkidmarks>();
		nitro.carEngineSound = go.AddComponent<CarEngineSound>();
		nitro.car.enabled = nitro.carSkids.enabled = nitro.carEngineSound.enabled = false;
		nitro.nitroStart = go.AddComponent<AudioSource>();
		nitro.nitroStop = go.AddComponent<AudioSource>();
		float share = -1;
		nitro.onNitroValueChanged += value => share = value;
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

	// A button of a shop panel: its clicks go to the panel.
	internal static GameObject ShopButton(BaseBuyPanel panel, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = panel.transform;
		InstallButton button = go.AddComponent<InstallButton>();
		button.btnDispatcher = panel;
		button.label = NGUITools.AddWidget<UILabel>(go);
		go.AddComponent<BoxCollider>();
		return go;
	}

	static T ShopPanel<T>(string name) where T : BaseBuyPanel
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.AddComponent<UIPanel>();
		return go.AddComponent<T>();
	}

	// The car shop as the menu scene holds it: the dispatcher with the car shop and its panels, and the
	// garage car's controller on the object MainMenuManager.instance names, beside the car purchases
	// (the menu object itself sleeps, see Menu).
	static CarChangePanel CarShop(CarPurchaseManager purchases)
	{
		MainMenuManager.instance = purchases.gameObject;
		grgCar garage = purchases.gameObject.AddComponent<grgCar>();
		garage.carData = purchases.carData;
		garage.carTuningMng = purchases.carData.gameObject.AddComponent<CarTuningManager>();

		BuyEntityPanel buy = ShopPanel<BuyEntityPanel>("BuyPanel");
		buy.ingameBtnObj = ShopButton(buy, "Ingame");
		buy.realBtnObj = ShopButton(buy, "Real");
		buy.freeBtnObj = ShopButton(buy, "Free");
		buy.typeLabel = NGUITools.AddWidget<UILabel>(buy.gameObject);
		buy.orLabel = NGUITools.AddWidget<UILabel>(buy.gameObject);
		buy.offerLabel = NGUITools.AddWidget<UILabel>(buy.gameObject);
		buy.buyKey = "UI_LABEL_BUY";
		buy.upgradeKey = "UI_LABEL_UPGRADE";
		buy.freeKey = "UI_LABEL_FREE";
		DeliverEntityPanel deliver = ShopPanel<DeliverEntityPanel>("DeliverPanel");
		deliver.getNowButtonObj = ShopButton(deliver, "GetNow");
		ConsumableEntityPanel consumable = ShopPanel<ConsumableEntityPanel>("ConsumablePanel");
		InstallPartsPanel parts = ShopPanel<InstallPartsPanel>("PartsPanel");
		parts.handlerButtonObj = ShopButton(parts, "Install");
		CarChangePanel owned = ShopPanel<CarChangePanel>("CarChangePanel");
		owned.changeButtonObj = ShopButton(owned, "Change");
		owned.sellButtonObj = ShopButton(owned, "Sell");
		owned.changeCarKey = "UI_BUTTON_CHANGE_CAR";
		owned.sellCarKey = "UI_BUTTON_SELL_CAR";
		InstallPanelsManager install = new GameObject("InstallPanels").AddComponent<InstallPanelsManager>();
		install.partsPanelObj = parts.gameObject;
		install.carChangePanelObj = owned.gameObject;

		GameObject go = new GameObject("Shop");
		go.SetActive(false);
		go.AddComponent<ShopDispatcher>();
		CarShopManager carShop = go.AddComponent<CarShopManager>();
		carShop.buyPanel = buy.gameObject;
		carShop.installMng = install;
		carShop.deliverPanel = deliver;
		carShop.consumablePanel = consumable;
		foreach (BaseBuyPanel panel in new BaseBuyPanel[] { buy, deliver, consumable, parts, owned })
		{
			panel.gameObject.SetActive(true);
		}
		go.SetActive(true);
		EngineLoop.Step();
		return owned;
	}

	// The shop grid's pick of a car: the garage shows it and the car shop shows its controls.
	static void Pick(S.CarModel model)
	{
		Preview(model);
		ShopDispatcher.instance.GetShopManager(model).SetEntity(model);
	}

	[Fact]
	public void OwnedCarPanelButtonsChangeAndSellAndACarWithASlotWaitsForTheSlot()
	{
		GamePlayer.Boot(this.dataPath);
		List<string> said = new List<string>();
		CarPurchaseManager shop = Shop(said);
		CarChangePanel owned = CarShop(shop);
		Own(S.CarModel.MERCEDES_S65_AMG_COUPE);
		Own(S.CarModel.NUM1_PLAYER_CLASS1);

		Pick(S.CarModel.NUM1_PLAYER_CLASS1);
		owned.changeButtonObj.SendMessage("OnClick");
		Assert.Equal(S.CarModel.NUM1_PLAYER_CLASS1, Global.UserProfile.activeCar);
		// The active car's change button stays shown, disabled.
		Pick(S.CarModel.NUM1_PLAYER_CLASS1);
		Assert.True(owned.changeButtonObj.activeSelf);
		Assert.False(owned.changeButtonObj.GetComponent<Collider>().enabled);
		Pick(S.CarModel.MERCEDES_S65_AMG_COUPE);
		owned.sellButtonObj.SendMessage("OnClick");
		Assert.Equal(new[] { "switched NUM1_PLAYER_CLASS1", "sell MERCEDES_S65_AMG_COUPE for 4500" }, said);
		shop.ProcessCarSell(S.CarModel.MERCEDES_S65_AMG_COUPE);

		// A full garage: the no-slot offer buys a slot with real money, then the car.
		Global.UserProfile.GarageSize.val = 1;
		Preview(S.CarModel.MERCEDES_S65_AMG_COUPE);
		Global.MoneySystem.AddIngame(10500);
		shop.ProcessCarAndSlotPurchase(S.CarModel.MERCEDES_S65_AMG_COUPE, MONEY_TYPE.INGAME);
		Assert.Single(Global.UserProfile.cars);
		Assert.Equal(15000, Global.MoneySystem.GetMoney().Ingame);
		Global.MoneySystem.AddReal(30);
		shop.ProcessCarAndSlotPurchase(S.CarModel.MERCEDES_S65_AMG_COUPE, MONEY_TYPE.INGAME);
		Assert.Equal(2, Global.UserProfile.cars.Count);
		Assert.Equal(2, Global.UserProfile.GarageSize.val);
		Assert.Equal((0, 0), (Global.MoneySystem.GetMoney().Ingame, Global.MoneySystem.GetMoney().Real));
	}

	// The garage car as the menu scene holds it: the car prefab in the garage's mode with its light
	// flares, hidden as the menu keeps it at first; the models' bodies and the prefabs and textures
	// of their parts (a wheel holds its brake's locator). The cloth that covers a car change sleeps,
	// its renderer under it and the main camera's overlay beside.
	static CarConstructor GarageCar()
	{
		GameObject prefab = RaceTests.PlayerCarPrefab();
		CarConstructor constructor = prefab.GetComponent<CarConstructor>();
		constructor.frontFlare = (GameObject)Resources.Load("FrontFlare", typeof(GameObject));
		constructor.rearFlare = (GameObject)Resources.Load("RearFlare", typeof(GameObject));
		foreach (GameObject flare in new[] { constructor.frontFlare, constructor.rearFlare })
		{
			flare.AddComponent<LensFlare>();
			flare.AddComponent<FlareScaler>();
		}
		RaceTests.CarBodies();
		foreach (string part in new[] { "Wheel_01", "Spoiler_01", "Brake" })
		{
			((GameObject)Resources.Load(part, typeof(GameObject))).AddComponent<MeshRenderer>();
		}
		Resources.Load("textures/Wheel_01_txt", typeof(Texture));
		Resources.Load("textures/Spoiler_01_txt", typeof(Texture));
		new GameObject("brake").transform.parent = ((GameObject)Resources.Load("Wheel_01", typeof(GameObject))).transform;
		GameObject cloth = new GameObject("Cloth");
		cloth.SetActive(false);
		new GameObject("MainMenuSingletons").AddComponent<MainMenuSingletons>().carCloth = cloth.AddComponent<CarChangeAnimator>();
		cloth.AddComponent<Animation>();
		RaceTests.Child("ClothMesh", cloth.transform).gameObject.AddComponent<MeshRenderer>();
		cloth.GetComponent<CarChangeAnimator>().mainCamera = new GameObject("MainCamera").AddComponent<Camera>();
		cloth.GetComponent<CarChangeAnimator>().mainCamera.gameObject.AddComponent<ScreenOverlay>();

		GameObject car = (GameObject)Object.Instantiate(prefab);
		car.GetComponent<CarModeSwitcher>().garageComponents = new List<Behaviour>();
		car.GetComponent<CarModeSwitcher>().Init(CarMode.GARAGE);
		car.GetComponent<CarVisibleSwitcher>().Visible = false;
		MainMenuManager.menuManagerInstance.car = car;
		return car.GetComponent<CarConstructor>();
	}

	[Fact]
	public void ACarPickedInTheShopShowsWithItsBodyPartsInPlaceOfTheCarBefore()
	{
		GamePlayer.Boot(this.dataPath);
		CarShop(Shop(new List<string>()));
		CarConstructor car = GarageCar();
		// The menu shows its loading screen as the parts start loading and hides it once all are in.
		List<string> loading = new List<string>();
		CarVisualPartsCustomization parts = car.GetComponent<CarVisualPartsCustomization>();
		parts.OnStartLoading += () => loading.Add("start");
		parts.OnAllPartsLoaded += () => loading.Add("loaded");
		foreach (S.CarModel model in new[] { S.CarModel.NUM1_PLAYER_CLASS1, S.CarModel.NUM2_PLAYER_CLASS1, S.CarModel.NUM1_PLAYER_CLASS1 })
		{
			Pick(model);
			// The car's loading screen closes once the car is ready.
			Assert.True(EngineLoop.RunUntil(() => !car.isLoadCarInProgress, 5));
			EngineLoop.Step();
			Assert.Equal(new[] { "start", "loaded" }, loading);
			loading.Clear();
		}
		Assert.Equal(1, car.bodyParent.childCount);
		Assert.All(car.wheelsLoc, wheel => Assert.Equal("Wheel_01(Clone)", wheel.GetChild(0).name));
		Assert.Equal("Spoiler_01(Clone)", car.spoilerLoc.GetChild(0).name);

		// The menu covers the car with the cloth and takes it off once the car is ready, twice; the
		// cloth's fade clip shows the car at its middle. Each light keeps one flare.
		CarChangeAnimator cloth = MainMenuSingletons.instance.carCloth;
		cloth.gameObject.SetActive(true);
		EngineLoop.Step();
		for (int i = 0; i < 2; i++)
		{
			cloth.Show();
			cloth.Hide();
			cloth.SendMessage("UpdateRenderer");
		}
		CarPrefab body = car.bodyParent.GetComponentInChildren<CarPrefab>();
		Assert.All(body.frontFlares.Concat(body.rearFlares), light => Assert.Single(light.GetComponentsInChildren<LensFlare>()));
	}

	// The menu scene's view model, which builds the panels' models once the game's init is done; they
	// read the screens, the car shop, the garage car and the player's car (the tutorial car here).
	static MainMenuContext MenuModels()
	{
		Own(S.CarModel.MERCEDES_S65_AMG_COUPE);
		CarShop(Shop(new List<string>()));
		Ui();
		GameObject go = new GameObject("UI Root");
		go.SetActive(false);
		MainMenuViewModel models = go.AddComponent<MainMenuViewModel>();
		models.View = go.AddComponent<NguiRootContext>();
		go.SetActive(true);
		EngineLoop.Step();
		return models.Context;
	}

	[Fact]
	public void CampaignStarsOpenTheRacesThatNeedThemAndTheActiveCarsTierIsSelected()
	{
		GamePlayer.Boot(this.dataPath);
		Own(S.CarModel.NUM1_PLAYER_CLASS1);
		// The profile as race 1 won with 3 stars left it.
		Global.UserProfile.campaign.Add(new S.CampaignRaceState { id = 1, stars = 3 });
		MainMenuContext menu = MenuModels();
		CupContext newbie = menu.CampaignCups.GetItem(0);
		Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 2 }.Select(i => newbie.Races.GetItem(i).IsLocked));
		Assert.Equal(6, menu.Competitions.Tiers.Count);
		Assert.Equal(S.CarClass.Newbie, menu.Competitions.Tiers.SelectedItem.carClass);
	}

	[Fact]
	public void MutedMusicStaysMutedAfterARestart()
	{
		GamePlayer.Boot(this.dataPath);
		MenuModels().Options.ToggleMusic();
		Assert.True(MusicPlayer.muteMusic);

		EngineLoop.Reset();
		// A new process starts with the music on.
		MusicPlayer.muteMusic = false;
		GamePlayer.Boot(this.dataPath);
		MainMenuContext menu = MenuModels();
		Assert.True(menu.Options.MuteMusic);
		Assert.True(MusicPlayer.muteMusic);
		MusicPlayer.muteMusic = false;
	}

	// A label of the scene with the key of its text.
	static UILabel Label(string key)
	{
		GameObject go = new GameObject("Label");
		UILabel label = go.AddComponent<UILabel>();
		go.AddComponent<UILocalize>().key = key;
		EngineLoop.Step();
		return label;
	}

	[Fact]
	public void TheLanguageChosenInTheSettingsShowsAtOnceAndAfterARestart()
	{
		GamePlayer.Boot(this.dataPath);
		MainMenuManager.instance = Menu().gameObject;
		GameObject window = new GameObject("Settings");
		window.SetActive(false);
		SettingsWindowManager settings = window.AddComponent<SettingsWindowManager>();
		settings.btnLclEnglish = new GameObject("English");
		settings.btnLclRussian = new GameObject("Russian");
		window.SetActive(true);
		UILabel label = Label("UI_LABEL_DAILY_RACE");
		Assert.Equal("Daily race", label.text);
		settings.btnLclRussian.SendMessage("OnClick");
		Assert.Equal("Гонка дня", label.text);

		EngineLoop.Reset();
		GamePlayer.Boot(this.dataPath);
		Assert.Equal("Гонка дня", Label("UI_LABEL_DAILY_RACE").text);
	}

	[Fact]
	public void BankOfferCountsDownAndAnOfferWonAfterTheBankOpenedListsItsPacks()
	{
		GamePlayer.Boot(this.dataPath);
		MainMenuContext menu = MenuModels();
		ScreensManager screens = ScreensManager.instance;
		Panel(ScreensManager.SCREEN.MAIN);
		Panel(ScreensManager.SCREEN.BANK);
		screens.ShowScreen(ScreensManager.SCREEN.BANK);
		Assert.Equal(3, menu.Bank.BankRealArticles.Count);

		CardsData offer = GameSettings.instance.CardsData.First(card => card.prizeType == "CardPrizeBankOffer");
		offer.Init();
		offer.Process();
		EngineLoop.Step(60);
		screens.ShowScreen(ScreensManager.SCREEN.MAIN);
		screens.ShowScreen(ScreensManager.SCREEN.BANK);
		Assert.Equal(5, menu.Bank.BankRealArticles.Count);

		Global.UserProfile.player.bankSpecialOfferTimeStamp = TimeUtils.ConvertToUnixTimestamp(Global.Server.ServerTime + new System.TimeSpan(2, 0, 30));
		EngineLoop.Step(60);
		Assert.Equal("2:00", menu.Bank.TimeOfferActive);
	}

	// The garage car as the menu scene holds it, its durability model in the garage's mode.
	static CarDurabilityModel GarageDurability()
	{
		GameObject car = new GameObject("car");
		car.AddComponent<Rigidbody>();
		car.AddComponent<BoxCollider>();
		CarDurabilityModel durability = car.AddComponent<CarDurabilityModel>();
		durability.carData = car.AddComponent<CarData>();
		durability.carTuningMng = car.AddComponent<CarTuningManager>();
		durability.carModeSwitcher = car.AddComponent<CarModeSwitcher>();
		durability.carModeSwitcher.garageComponents = new List<Behaviour>();
		durability.carModeSwitcher.Init(CarMode.GARAGE);
		Menu().car = car;
		EngineLoop.Step();
		durability.carData.Car = Global.Server.GetCarByModel(S.CarModel.NUM1_PLAYER_CLASS1);
		return durability;
	}

	[Fact]
	public void RepairByCardDuringATimedRepairTakesItsShareOnceAcrossARestart()
	{
		GamePlayer.Boot(this.dataPath);
		Own(S.CarModel.NUM1_PLAYER_CLASS1);
		CarDurabilityModel durability = GarageDurability();
		durability.DamageCar(64f);
		Global.MoneySystem.AddIngame(100);
		durability.StartRepair();
		CardsData repair = GameSettings.instance.CardsData.First(card => card.prizeType == "CardPrizeRepair");
		repair.Init();
		repair.Process();
		Assert.InRange(durability.CurDamage, 33f, 34f);
		// The next purchase or race saves the profile.
		Global.Server.Save();
		EngineLoop.Step(200);

		// The saved car holds the damage left, as the garage shows it again.
		EngineLoop.Reset();
		GamePlayer.Boot(this.dataPath);
		Assert.InRange(Global.Server.GetCarByModel(S.CarModel.NUM1_PLAYER_CLASS1).curDamage, 33f, 34f);
		Assert.InRange(GarageDurability().CurDamage, 32f, 34f);
	}

	[Fact]
	public void ATimedRepairLeftUnwatchedAfterARefusedInstantRepairEndsWithTheCarRepaired()
	{
		GamePlayer.Boot(this.dataPath);
		Own(S.CarModel.NUM1_PLAYER_CLASS1);
		CarDurabilityModel durability = GarageDurability();
		// The durability window as its prefab holds it, and the garage's durability bar with its button.
		DurabilityWindow window = TutorialWindow<DurabilityWindow>(Ui(), ScreensManager.SCREEN.DURABILITY_INFO);
		window.statusLabel = NGUITools.AddWidget<UILabel>(window.gameObject);
		window.timeToRepair = NGUITools.AddWidget<UILabel>(window.gameObject);
		window.slider = NGUITools.AddWidget<UISprite>(window.gameObject).gameObject.AddComponent<UISlider>();
		window.sliderLabel = NGUITools.AddWidget<UILabel>(window.gameObject);
		GameObject bar = new GameObject("DurabilityBar");
		bar.SetActive(false);
		CarDurabilityView view = bar.AddComponent<CarDurabilityView>();
		view.model = durability;
		view.durabilityIcon = NGUITools.AddWidget<UISprite>(bar);
		view.progressBar = NGUITools.AddWidget<UISprite>(bar).gameObject.AddComponent<UISlider>();
		view.progressBar.foreground = view.progressBar.transform;
		view.durabilityLabel = NGUITools.AddWidget<UILabel>(bar);
		view.button = UIEventListener.Get(RaceTests.Child("Button", bar.transform).gameObject);
		bar.SetActive(true);
		EngineLoop.Step();

		// The bar's button opens the window, whose button starts a repair of 3 seconds, then offers
		// the instant repair, with no real money to pay it. The repair's end is on the server's clock.
		durability.DamageCar(3f);
		Global.MoneySystem.AddIngame(3);
		for (int i = 0; i < 2; i++)
		{
			view.button.SendMessage("OnClick");
			EngineLoop.Step();
			ScreensManager.instance.centerAnchor.GetComponentInChildren<DurabilityWindow>().okButton.SendMessage("OnClick");
			EngineLoop.Step();
		}
		Assert.True(durability.IsRepairInProgress());
		while (durability.IsRepairInProgress())
		{
			EngineLoop.Step();
			System.Threading.Thread.Sleep(20);
		}
		EngineLoop.Step();
		Assert.Equal(0f, durability.CurDamage);
		Assert.Equal("100%", view.durabilityLabel.text);
	}

	[Fact]
	public void TheMenuLoadedAfterARaceTriesAnAdAndTheMusicFollowsTheScenes()
	{
		Application.platform = RuntimePlatform.Android;
		GamePlayer.Boot(this.dataPath);
		FieldInfo activeTrack = typeof(MusicPlayer).GetField("activeTrack", BindingFlags.NonPublic | BindingFlags.Instance);
		Global.instance.mode = RacingMode.DAILY_RACE;
		Global.MatchMaking.StartRaceImmediately("track_nascar");
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "track_nascarScene", 100));
		// The level loader's load ends once Photon runs its message queue again after the level.
		EngineLoop.Step(2);
		Assert.Equal("race.ogg", ((MusicData)activeTrack.GetValue(Global.instance.musicPlayer)).filename);

		// The results screen's button, then the menu's main screen.
		Global.LevelLoader.LoadMenu();
		EngineLoop.Step();
		Assert.Equal("menu.ogg", ((MusicData)activeTrack.GetValue(Global.instance.musicPlayer)).filename);
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		Global.AdsController.TryShowAds();
		EngineLoop.Step();
		System.Console.SetOut(console);
		Assert.Contains("Trying to show ads", output.ToString());
	}
}
