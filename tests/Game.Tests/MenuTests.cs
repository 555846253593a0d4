using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The menu's jobs (car shop, XP, cards, screens, quality) and a car's nitro; tests build only the scene objects a path reads.
public class MenuTests : GameTest
{
	// MainMenuManager's Awake needs the whole menu scene, so it sleeps on an inactive object holding
	// what these paths read from it: the shop grid and the garage car.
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

	// The garage car shows the picked model, as MainMenuManager.ChangePreviewCar does.
	static void Preview(S.CarModel model)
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

	// A tutorial window as its prefab holds it: header, text and the OK button with its caption.
	static T TutorialWindow<T>(ScreensManager screens, ScreensManager.SCREEN id) where T : OkPopupWindow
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

	[Fact]
	public void TutorialGreetingAfterTheNameShowsItsPagesThenStartsTheFirstRace()
	{
		GamePlayer.Boot(this.dataPath);
		ScreensManager screens = Screens();
		TutorialUsernamePopupWindow naming = TutorialWindow<TutorialUsernamePopupWindow>(screens, ScreensManager.SCREEN.TUTORIAL_WINDOW_TEXT_FIELD);
		naming.textField = NGUITools.AddWidget<UILabel>(naming.gameObject);
		naming.warningTextfield = NGUITools.AddWidget<UILabel>(naming.gameObject);
		TutorialWindow<TutorialPopupWindow>(screens, ScreensManager.SCREEN.TUTORIAL_WINDOW);
		// As the garage does for a new profile: it gets the tutorial car, then shows the main screen.
		Global.Server.GetOrCreatePlayerCar();
		Global.TutorialManager.UpdateTutorial();
		EngineLoop.Step(2);
		naming = screens.centerAnchor.GetComponentInChildren<TutorialUsernamePopupWindow>();
		naming.textField.text = "Racer";
		naming.okButton.SendMessage("OnClick");
		EngineLoop.Step(2);

		TutorialPopupWindow greeting = screens.centerAnchor.GetComponentInChildren<TutorialPopupWindow>();
		Assert.Equal("UI_TUTORIAL_FIRST_GREETING_LABEL", greeting.headerText.text);
		Assert.Equal("UI_TUTORIAL_FIRST_GREETING_INFO_1", greeting.infoText.text);
		greeting.okButton.SendMessage("OnClick");
		Assert.Equal("UI_TUTORIAL_FIRST_GREETING_INFO_2", greeting.infoText.text);
		greeting.okButton.SendMessage("OnClick");
		Assert.Equal(RacingMode.TUTORIAL_RACE, Global.instance.mode);
		Assert.True(Global.TutorialManager.IsFirstRace());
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
}
