/*
 * Drives the garage tuning flow against a booted game. GarageCar builds the active car with its
 * tuning setup and decals, and each test then buys, delivers, installs or tries on parts through
 * CarTuningManager. The tests check money, experience, delivery, and the owned, installed and demo
 * levels. Purchases go through events that the tests wire themselves, so BuyPart runs only where a
 * handler calls it, and a delivered part lands on the car only once InstallPart is subscribed.
 * DecalsScreen assembles the menu objects that the decals screen needs, so the last test can leave
 * that screen through its confirm window.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TuningTests : GameTest
{
	/// <summary>
	/// The active car as the garage builds it: CarData and CarTuningManager on the car, the body's
	/// CarTuningSetup loaded for the model and handed over as CarConstructor.Init does.
	/// </summary>
	CarTuningManager GarageCar()
	{
		// Booting from the test's data path comes first, since the steps below read Global.Server
		// and the player car it returns.
		Assert.True(GamePlayer.Boot(this.dataPath));
		GameObject car = new GameObject("car");
		CarData carData = car.AddComponent<CarData>();
		carData.Car = Global.Server.GetOrCreatePlayerCar();
		CarTuningManager manager = car.AddComponent<CarTuningManager>();
		GameObject body = new GameObject("body");
		CarTuningSetup setup = body.AddComponent<CarTuningSetup>();
		// The setup takes its model from the player car before Init, so it loads tuning for that
		// model.
		setup.carModel = carData.Car.model;
		setup.Init(carData);
		DecalCustomization decals = car.AddComponent<DecalCustomization>();
		decals.body = body.AddComponent<MeshRenderer>();
		// Four decal textures, the first left null and the other three small blank textures.
		decals.decals = new List<Texture> { null, new Texture2D(64, 64), new Texture2D(64, 64), new Texture2D(64, 64) };
		setup.SetDecals(decals);
		manager.SetCar(body);
		return manager;
	}

	[Fact]
	public void BoughtPartIsPaidAndDeliveredThenGoesOnTheCar()
	{
		CarTuningManager manager = this.GarageCar();
		// The confirm window answers OnBuyPart with BuyPart.
		manager.OnBuyPart += (element, moneyType, level) => manager.BuyPart(element, moneyType, level);
		Global.MoneySystem.AddIngame(1000);
		// Experience and handling are read before the buy, so the asserts below can check what the
		// purchase and the installed part add.
		int exp = Global.UserProfile.player.Exp;
		float handling = manager.GetParameters().GetCurrentValue(CAR_PARAMETERS.HANDLING);
		// The element is fetched once, and the same object is checked after the buy and after
		// delivery, so its state changes in place.
		SellingTuningElement brakes = manager.GetTuningElement(S.TuningCat.BREAKING_CONTROLLER);

		// TryBuyPart raises OnBuyPart, and only the handler above turns that into BuyPart; the
		// next test shows nothing is paid without it.
		manager.TryBuyPart(S.TuningCat.BREAKING_CONTROLLER, MONEY_TYPE.INGAME, 1);
		// 100 of the 1000 added must remain after paying for the level 1 brakes.
		Assert.Equal(100, Global.MoneySystem.GetMoney().Ingame);
		Assert.Equal(exp + 10, (int)Global.UserProfile.player.Exp);
		// A bought part is owned at level 1 and in delivery, yet not installed until it arrives.
		Assert.True(brakes.IsOwned(1));
		Assert.True(brakes.IsInDeliver());
		// The range of 19 to 20 minutes allows for time passing between the buy and this read of
		// the remaining wait.
		Assert.InRange(brakes.GetDeliverTimeRemain().TotalMinutes, 19, 20);
		Assert.False(brakes.IsInstalled());
		Assert.True(Global.DeliveryManager.IsPartInList(S.CarModel.MERCEDES_S65_AMG_COUPE, S.TuningCat.BREAKING_CONTROLLER));

		// The garage car installs what arrives (grgCar.OnPartDelivered); F2 makes the first part arrive.
		Global.DeliveryManager.OnPartDelivered += manager.InstallPart;
		Input.PressKey(KeyCode.F2);
		// Sixty engine frames give the key press and the delivery event time to run before the
		// checks.
		EngineLoop.Step(60);
		Assert.False(Global.DeliveryManager.IsPartInList(S.CarModel.MERCEDES_S65_AMG_COUPE, S.TuningCat.BREAKING_CONTROLLER));
		Assert.True(brakes.IsInstalled(1));
		// The installed brakes add 1 to handling over the value read before the buy.
		Assert.Equal(handling + 1, manager.GetParameters().GetCurrentValue(CAR_PARAMETERS.HANDLING));
		Assert.Equal(2 + 5, manager.GetParameterValue(CAR_PARAMETERS.DURABILITY_BONUS));
	}

	[Fact]
	public void PurchaseWithoutTheMoneyOrOfASkippedLevelSpendsNothing()
	{
		CarTuningManager manager = this.GarageCar();
		bool offered = false;
		string refused = null;
		manager.OnBuyPart += (element, moneyType, level) => offered = true;
		manager.OnNotEnoughMoneyForPart += (element, moneyType, level) => refused = element.GetPartType() + " " + moneyType + " " + level;

		// With no money added, the buy is refused through OnNotEnoughMoneyForPart, whose text
		// shows the part, money type and level, and OnBuyPart is never raised.
		manager.TryBuyPart(S.TuningCat.BREAKING_CONTROLLER, MONEY_TYPE.INGAME, 1);
		Assert.Equal("BREAKING_CONTROLLER INGAME 1", refused);
		Assert.False(offered);

		Global.MoneySystem.AddIngame(10000);
		SellingTuningElement engine = manager.GetTuningElement(S.TuningCat.engine);
		// BuyPart is called directly here; level 3 skips level 2 above the owned level 1, so no
		// money leaves and the owned level stays 1.
		manager.BuyPart(engine, MONEY_TYPE.INGAME, 3);
		Assert.Equal(10000, Global.MoneySystem.GetMoney().Ingame);
		Assert.Equal(1, engine.GetOwnedLevel());
	}

	[Fact]
	public void RealMoneyOrFastDeliveryEndsTheWait()
	{
		CarTuningManager manager = this.GarageCar();
		// Fast delivery, like buying, runs only because a handler answers OnFastDeliver with
		// FastDeliverPart.
		manager.OnFastDeliver += manager.FastDeliverPart;
		bool shortOfMoney = false;
		manager.OnFastDeliverNotEnoughMoney += element => shortOfMoney = true;
		Global.MoneySystem.AddReal(5);
		Global.MoneySystem.AddIngame(3000);

		SellingTuningElement brakes = manager.GetTuningElement(S.TuningCat.BREAKING_CONTROLLER);
		// Paid in real money, the brakes skip delivery and go straight onto the car; 5 real coming
		// down to 1 means 4 were spent.
		manager.BuyPart(brakes, MONEY_TYPE.REAL, 1);
		Assert.False(brakes.IsInDeliver());
		Assert.True(brakes.IsInstalled(1));
		Assert.Equal(1, Global.MoneySystem.GetMoney().Real);

		SellingTuningElement engine = manager.GetTuningElement(S.TuningCat.engine);
		manager.BuyPart(engine, MONEY_TYPE.INGAME, 2);
		// The 1 real left is short of the fast-delivery price, so OnFastDeliverNotEnoughMoney
		// fires and the engine stays in delivery.
		manager.TryFastDeliverPart(S.TuningCat.engine);
		Assert.True(shortOfMoney);
		Assert.True(engine.IsInDeliver());

		Global.MoneySystem.AddReal(1);
		// With 2 real the fast delivery goes through and the balance ends at 0, so it took both.
		manager.TryFastDeliverPart(S.TuningCat.engine);
		Assert.False(engine.IsInDeliver());
		Assert.Equal(0, Global.MoneySystem.GetMoney().Real);
	}

	/// <summary>
	/// A new car holds each start part as one entry in both its owned and installed lists.
	/// </summary>
	[Fact]
	public void StartPartsKeepOwnedAndInstalledLevelsApart()
	{
		CarTuningManager manager = this.GarageCar();
		Global.MoneySystem.AddIngame(3000);
		SellingTuningElement engine = manager.GetTuningElement(S.TuningCat.engine);
		// Buying level 2 raises the owned level to 2 at once, while the installed level stays at
		// the start level 1 until delivery.
		manager.BuyPart(engine, MONEY_TYPE.INGAME, 2);
		Assert.True(engine.IsInDeliver());
		Assert.Equal(2, engine.GetOwnedLevel());
		Assert.Equal(1, engine.GetInstalledLevel());

		SellingTuningElement turbo = manager.GetTuningElement(S.TuningCat.turbo);
		// Taking a part off keeps it owned, so the owned and installed lists change independently.
		manager.UninstallPart(turbo);
		Assert.False(turbo.IsInstalled());
		Assert.True(turbo.IsOwned(1));
		// The garage car of a new profile, the tutorial car, holds the default wheels and spoiler.
		Assert.All(new[] { S.TuningCat.RIM_DEFAULT, S.TuningCat.TIRE_DEFAULT, S.TuningCat.SPOILER_DEFAULT },
			part => Assert.True(manager.GetTuningElement(part).IsInstalled(1)));
	}

	[Fact]
	public void TriedOnPartIsTakenOffWhenNotBought()
	{
		CarTuningManager manager = this.GarageCar();
		SellingTuningElement bumper = manager.GetTuningElement(S.TuningCat.ET_BUMPER);
		// Selecting an unbought part puts its level 1 on the car as a demo and adds it to the demo
		// list.
		manager.SelectTuningElement(S.TuningCat.ET_BUMPER);
		Assert.True(bumper.IsDemoInstalled());
		Assert.Equal(1, bumper.GetDemoInstalledLevel());
		Assert.Contains(bumper, manager.GetTuningData().GetDemoParts());

		// The decals screen's grid holds the place a decal goes to (the hood at first), which holds one decal.
		new GameObject("DecalsGrid").AddComponent<DecalGridManager>();
		SellingTuningElement decal = manager.GetTuningElement(S.TuningCat.DECAL_3);
		// Two decals are tried at the same place: DECAL_3 takes the place of DECAL_2, and the list
		// shows it ahead of the bumper.
		manager.SelectTuningElement(S.TuningCat.DECAL_2);
		manager.SelectTuningElement(S.TuningCat.DECAL_3);
		Assert.Equal(new[] { decal, bumper }, manager.GetTuningData().GetDemoParts());
		// One body part a slot, one paint: the next choice takes the place of the one tried before.
		manager.SelectTuningElement(S.TuningCat.ET_BUMPER_SPORT);
		manager.SelectTuningElement(S.TuningCat.COLOR_RED);
		Assert.Equal(new[] { decal, manager.GetTuningElement(S.TuningCat.ET_BUMPER_SPORT), manager.GetTuningElement(S.TuningCat.COLOR_RED) },
			manager.GetTuningData().GetDemoParts());

		// ResetDemo takes every tried part off and empties the list.
		manager.ResetDemo();
		Assert.False(bumper.IsDemoInstalled());
		Assert.Empty(manager.GetTuningData().GetDemoParts());
	}

	// The garage's decals screen over its main screen, as the menu scene holds them: the decal
	// grid with its button prefab and the decal controls' prefab (placement stepper, scale slider),
	// the garage camera and the car body's cameras, the progress panel with its bars, the shops'
	// panels, the footer and the attention window. The slot panel sleeps on the menu object.
	static DecalGridManager DecalsScreen(CarTuningManager manager)
	{
		// The MenuTests and RaceTests helpers build the shared menu, UI root, panels and child
		// objects used throughout this setup.
		MainMenuManager menu = MenuTests.Menu();
		ScreensManager screens = MenuTests.Ui();
		OkCancelPopupWindow attention = MenuTests.TutorialWindow<OkCancelPopupWindow>(screens, ScreensManager.SCREEN.POPUP_OK_CANCEL);
		// The attention window gets a cancel button with a label.
		attention.cancelButton = NGUITools.AddWidget<UISprite>(attention.gameObject).gameObject;
		NGUITools.AddWidget<UILabel>(attention.cancelButton);
		MenuTests.Preview(manager.GetComponent<CarData>().Car.model);
		menu.garageCamera = new GameObject("GarageCamera");
		menu.garageCamera.AddComponent<grgCameraRotate>();
		menu.startRaceButton = MenuTests.Panel(ScreensManager.SCREEN.NULL).gameObject;
		// The garage car's durability, in the garage's mode.
		CarDurabilityModel durability = manager.gameObject.AddComponent<CarDurabilityModel>();
		durability.carData = manager.GetComponent<CarData>();
		durability.carTuningMng = manager;
		manager.gameObject.AddComponent<Rigidbody>();
		manager.gameObject.AddComponent<BoxCollider>();
		durability.carModeSwitcher = manager.gameObject.AddComponent<CarModeSwitcher>();
		durability.carModeSwitcher.garageComponents = new List<Behaviour>();
		durability.carModeSwitcher.Init(CarMode.GARAGE);

		// The menu object's garage parts, awake on their own object, as MainMenuManager sleeps.
		GameObject garage = MainMenuManager.instance = new GameObject("MenuGarage");
		// Objects stay inactive while components are added and fields are set; Unity runs Awake
		// and OnEnable only once an object is activated, so those callbacks see the wired fields.
		garage.SetActive(false);
		garage.AddComponent<CarPurchaseManager>().carData = manager.GetComponent<CarData>();
		grgCar car = garage.AddComponent<grgCar>();
		car.carTuningMng = manager;
		car.carData = manager.GetComponent<CarData>();
		car.cameras = new[] { new GameObject("HoodCamera").transform, new GameObject("SideCamera").transform, new GameObject("RoofCamera").transform };

		GameObject panel = new GameObject("ProgressPanel");
		panel.SetActive(false);
		ProgressPanel progress = panel.AddComponent<ProgressPanel>();
		progress.bars = new GameObject[4];
		// Four progress bars, each with a current and a maximum slider whose foreground is its own
		// transform.
		for (int i = 0; i < progress.bars.Length; i++)
		{
			progress.bars[i] = RaceTests.Child("Bar", panel.transform).gameObject;
			TuningProgressBar bar = progress.bars[i].AddComponent<TuningProgressBar>();
			bar.currentBar = NGUITools.AddWidget<UISprite>(progress.bars[i]).gameObject.AddComponent<UISlider>();
			bar.currentBar.foreground = bar.currentBar.transform;
			bar.maxBar = NGUITools.AddWidget<UISprite>(progress.bars[i]).gameObject.AddComponent<UISlider>();
			bar.maxBar.foreground = bar.maxBar.transform;
		}
		progress.profitLabel = NGUITools.AddWidget<UILabel>(panel);
		progress.durabilityWarningIcons = new UISprite[0];
		ProgressPanelManager progressManager = garage.AddComponent<ProgressPanelManager>();
		progressManager.progressPanel = progress;
		progressManager.progressUiPanel = panel.AddComponent<UIPanel>();
		panel.SetActive(true);

		GameObject shop = new GameObject("Shop");
		shop.SetActive(false);
		shop.AddComponent<ShopDispatcher>();
		// The car shop and the parts shop get the same set of buy, install, deliver and consumable
		// panels, one set each.
		foreach (BaseShopManager shopManager in new BaseShopManager[] { shop.AddComponent<CarShopManager>(), shop.AddComponent<PartsShopManager>() })
		{
			shopManager.buyPanel = RaceTests.Child("BuyPanel", shop.transform).gameObject;
			shopManager.buyPanel.AddComponent<UIPanel>();
			shopManager.buyPanel.AddComponent<BaseBuyPanel>();
			shopManager.installMng = RaceTests.Child("InstallPanels", shop.transform).gameObject.AddComponent<InstallPanelsManager>();
			shopManager.installMng.partsPanelObj = RaceTests.Child("PartsPanel", shop.transform).gameObject;
			shopManager.installMng.partsPanelObj.AddComponent<UIPanel>();
			InstallPartsPanel install = shopManager.installMng.partsPanelObj.AddComponent<InstallPartsPanel>();
			install.handlerButtonObj = MenuTests.ShopButton(install, "Install");
			install.installKey = install.installedKey = "UI_LABEL_INSTALL_PART";
			install.uninstallKey = "UI_LABEL_UNINSTALL_PART";
			shopManager.installMng.carChangePanelObj = RaceTests.Child("CarChangePanel", shop.transform).gameObject;
			shopManager.deliverPanel = RaceTests.Child("DeliverPanel", shop.transform).gameObject.AddComponent<DeliverEntityPanel>();
			shopManager.deliverPanel.gameObject.AddComponent<UIPanel>();
			shopManager.deliverPanel.getNowButtonObj = RaceTests.Child("GetNow", shop.transform).gameObject;
			shopManager.consumablePanel = RaceTests.Child("ConsumablePanel", shop.transform).gameObject.AddComponent<ConsumableEntityPanel>();
			shopManager.consumablePanel.gameObject.AddComponent<UIPanel>();
		}
		shop.GetComponent<PartsShopManager>().stageStepper = RaceTests.Child("StageStepper", shop.transform).gameObject;
		// The stage stepper reports to the shop object's OnStageSelectedStart.
		shop.GetComponent<PartsShopManager>().stageStepper.AddComponent<CustomStepper>().SetDispatcher(shop, "OnStageSelectedStart");
		shop.SetActive(true);
		garage.SetActive(true);

		CustomPanelManager main = MenuTests.Panel(ScreensManager.SCREEN.MAIN);
		MainGridManager mainGrid = main.gameObject.AddComponent<MainGridManager>();
		mainGrid.slotPanel = RaceTests.Child("Slots", menu.transform).gameObject.AddComponent<SlotView>();
		mainGrid.slotPanel.gameObject.AddComponent<UIGrid>();
		mainGrid.photoModeBtn = new GameObject("PhotoMode");

		menu.slidePanelsAnchor = new GameObject("SlidePanels");
		GameObject decals = RaceTests.Child("Decals", menu.slidePanelsAnchor.transform).gameObject;
		decals.SetActive(false);
		DecalGridManager grid = decals.AddComponent<DecalGridManager>();
		GameObject buttons = RaceTests.Child("Grid", decals.transform).gameObject;
		buttons.AddComponent<UIGrid>();
		buttons.AddComponent<GridGenerator>().atlas = new GameObject("Atlas");
		buttons.GetComponent<GridGenerator>().atlas.AddComponent<UIAtlas>();
		// The decal button and decal controls come from prefabs under Resources, and the loaded
		// objects get their components here.
		grid.garageItem = (GameObject)Resources.Load("DecalButton", typeof(GameObject));
		grid.garageItem.AddComponent<TuningGridButton>().background = NGUITools.AddWidget<UISprite>(grid.garageItem);
		grid.addBtnPanel = (GameObject)Resources.Load("DecalControls", typeof(GameObject));
		DecalPlaceControl controls = grid.addBtnPanel.AddComponent<DecalPlaceControl>();
		controls.stepper = grid.addBtnPanel.AddComponent<CustomStepper>();
		controls.scaleSlider = grid.addBtnPanel.AddComponent<UISlider>();
		grid.decalCtrlsLoc = new GameObject("DecalControlsLocator");
		CustomPanelManager screen = decals.AddComponent<CustomPanelManager>();
		screen.id = ScreensManager.SCREEN.DECALS;
		screen.windowRoot = decals;
		decals.SetActive(true);

		// The menu's side menus take the car when the main screen first shows.
		mainGrid.Init(manager.gameObject);
		grid.Init(manager.gameObject);
		// Two engine frames run after the inits, before the main screen is shown.
		EngineLoop.Step(2);
		screens.ShowScreen(ScreensManager.SCREEN.MAIN);
		return grid;
	}

	[Fact]
	public void ADecalBoughtAtOnePlaceStaysThereWhenTheOneTriedAtAnotherIsTakenOff()
	{
		CarTuningManager manager = this.GarageCar();
		manager.OnBuyPart += (element, moneyType, level) => manager.BuyPart(element, moneyType, level);
		Global.MoneySystem.AddIngame(1000);
		DecalGridManager grid = DecalsScreen(manager);
		ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.DECALS);
		// Two frames let the decals screen come up before the stepper messages are sent.
		EngineLoop.Step(2);

		// The placement stepper goes to the side, where DECAL_3 is bought; then to the roof, where DECAL_2 is
		// tried; then to the hood, which holds none.
		grid.SendMessage("OnDecalStepper", (int)S.DecalType.SIDE);
		manager.SelectTuningElement(S.TuningCat.DECAL_3);
		// DECAL_3 is bought after being tried on, so the purchase keeps it at the side.
		manager.TryBuyPart(S.TuningCat.DECAL_3, MONEY_TYPE.INGAME, 1);
		grid.SendMessage("OnDecalStepper", (int)S.DecalType.ROOF);
		manager.SelectTuningElement(S.TuningCat.DECAL_2);
		grid.SendMessage("OnDecalStepper", (object)(int)S.DecalType.HOOD);

		// The back button asks first, as DECAL_2 is only tried; OK takes it off and leaves the screen.
		ScreensManager.instance.OnHideButtonClick(null);
		OkCancelPopupWindow attention = ScreensManager.instance.centerAnchor.GetComponentInChildren<OkCancelPopupWindow>();
		// One frame lets the confirm window come up before OK is clicked.
		EngineLoop.Step();
		attention.okButton.SendMessage("OnClick");
		EngineLoop.Step(2);
		// The OK click leaves the decals screen for the main screen.
		Assert.Equal(ScreensManager.SCREEN.MAIN, ScreensManager.instance.GetActiveScreen().id);
		DecalCustomization decals = manager.GetComponent<DecalCustomization>();
		// The side's current texture is mapped back to its tuning element to show that DECAL_3
		// stayed.
		DecalTuningElement side = manager.GetTuningData().GetDecalByTextureID(decals.GetCurrentDecal(S.DecalType.SIDE).TextureID, S.DecalType.SIDE);
		Assert.Equal(S.TuningCat.DECAL_3, side.GetPartType());
		// The roof's texture ID is 0 after DECAL_2 comes off, while the hood returns null.
		Assert.Equal(0, decals.GetCurrentDecal(S.DecalType.ROOF).TextureID);
		Assert.Null(decals.GetCurrentDecal(S.DecalType.HOOD));
	}
}
