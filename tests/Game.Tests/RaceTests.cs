/*
 * Race tests: the race scene is put together object by object from Resources prefabs and added
 * components, and cars are driven by placing them just past waypoints and stepping EngineLoop
 * frames. Helpers boot the game as a phone, build the player car prefab, the car bodies, a
 * circular eight-waypoint route and the full race scene, and OnlineTests reuses BootPastTutorial,
 * RaceScene and Drive. The tests check race start, laps, positions and results, the ghost
 * recording, the reset key, the wrong-way warning, pickups, camera shake and server time sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Starting races through MatchMaking, lap results, track pickups and the server clock.
public class RaceTests : GameTest
{
	// Boots the game as a phone runs it (scenes built in, no level bundles to download).
	static void BootPhone(string dataPath)
	{
		Application.platform = RuntimePlatform.Android;
		Assert.True(GamePlayer.Boot(dataPath));
	}

	[Fact]
	public void AQuickRaceLoadsItsTrackAndTheLapResultsOfThePlayerAreRegistered()
	{
		BootPhone(this.dataPath);
		bool raceStarted = false;
		// Both events are subscribed before the start, so neither signal can be missed.
		Global.MatchMaking.onRaceStart += () => raceStarted = true;
		string loaded = null;
		Global.LevelLoader.OnLoadComplete += level => loaded = level;
		// The daily race mode, still started straight onto track_nascar.
		Global.instance.mode = RacingMode.DAILY_RACE;
		Global.MatchMaking.StartRaceImmediately("track_nascar");
		// The scene name is the track name with "Scene" added, and the race is given up to 100
		// frames to load it.
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "track_nascarScene", 100));
		// The level loader's load ends once Photon runs its message queue again after the level.
		Assert.True(EngineLoop.RunUntil(() => loaded == "track_nascar", 100));
		Assert.True(raceStarted);
		// The race runs in Photon's offline mode, inside a room.
		Assert.True(PhotonNetwork.offlineMode && PhotonNetwork.inRoom);
		// The daily race on track_nascar is expected to be the race with id 2.
		Assert.Equal(2, Global.instance.activeRace.id);

		// The Global object's PhotonView carries the lap result to every player, this one too.
		Global.instance.globalPhotonConnector.CallRegisterFinish(new RaceResult { userId = "me", name = "Me", time = 61.5f, viewId = 1001, lap = 1, lapTime = 61.5f });
		// Exactly one entry, so the call reached this client once and was stored with its fields
		// intact.
		RaceResult registered = Assert.Single(Global.instance.lastResults);
		Assert.Equal(("me", 61.5f, 1001, 1), (registered.userId, registered.time, registered.viewId, registered.lap));
	}

	// Uses the UI text the race scene's labels carry.
	static T Ui<T>(string name, Transform parent) where T : Component
	{
		// Serves any component that needs its own child object: wheels, waypoints, popups and
		// buttons as well as labels.
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A bare child transform, for locators and parents that only need a place in the hierarchy.
	/// </summary>
	internal static Transform Child(string name, Transform parent)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		return child;
	}

	// The "player_car" prefab: the car's components with their inspector values. The behaviours
	// that CarModeSwitcher turns on for the car's role sleep until then.
	internal static GameObject PlayerCarPrefab()
	{
		Resources.UnloadUnusedAssets();
		GameObject car = (GameObject)Resources.Load("player_car", typeof(GameObject));
		// Tagged "Player", the tag a player's car carries.
		car.tag = "Player";
		car.AddComponent<Rigidbody>();
		car.AddComponent<BoxCollider>();
		car.AddComponent<PhotonView>();
		CarData carData = car.AddComponent<CarData>();
		CarDurabilityModel durability = car.AddComponent<CarDurabilityModel>();
		durability.carData = carData;
		durability.carTuningMng = car.AddComponent<CarTuningManager>();
		car.AddComponent<CarPickupProcess>();
		PlayerCar2 driving = car.AddComponent<PlayerCar2>();
		PlayerInputHandler input = car.AddComponent<PlayerInputHandler>();
		// One statement adds the nitro and also gives it to the input handler.
		CarNitro nitro = input.nitro = car.AddComponent<CarNitro>();
		SyncronizeInput syncInput = car.AddComponent<SyncronizeInput>();
		CarModeSwitcher modeSwitcher = car.AddComponent<CarModeSwitcher>();
		WaypointAgent agent = car.AddComponent<WaypointAgent>();
		agent.modeSwitcher = modeSwitcher;
		BotCarController bot = car.AddComponent<BotCarController>();
		// The bot controller starts disabled and gets its agent, network sync, speed and obstacle
		// parts, so nothing is missing once the bot role switches it on.
		bot.enabled = false;
		bot.waypointAgent = agent;
		bot.carSyncData = car.AddComponent<CarNetworkSync>();
		bot.averageSpeed = car.AddComponent<AverageSpeed>();
		bot.obstacleDetector = car.AddComponent<ObstacleDetector>();
		// The front wheels are made once and shared with PlayerCar2 further down.
		bot.FrontLeftWheel = Ui<WheelCollider>("FrontLeftWheel", car.transform);
		bot.FrontRightWheel = Ui<WheelCollider>("FrontRightWheel", car.transform);
		Widget3dSpawner label = car.AddComponent<Widget3dSpawner>();
		label.target = car.transform;
		GameObject labelPrefab = (GameObject)Resources.Load("CarLabel", typeof(GameObject));
		labelPrefab.AddComponent<Text>();
		label.prototype = labelPrefab.AddComponent<AlignToWorldObject>();
		car.AddComponent<GroupTransparency>();
		// These four start switched off; the three lists below decide which each role turns on:
		// the local player gets agent, input, input sync and label, a replay only the label, a bot
		// the agent, the bot controller and the label.
		agent.enabled = input.enabled = syncInput.enabled = label.enabled = false;
		modeSwitcher.playerPvpMineComponents = new List<Behaviour> { agent, input, syncInput, label };
		modeSwitcher.replayComponents = new List<Behaviour> { label };
		modeSwitcher.botComponents = new List<Behaviour> { agent, bot, label };
		// The durability model is given the same mode switcher, so it sees the car's role.
		durability.carModeSwitcher = modeSwitcher;
		driving.FrontLeftWheel = bot.FrontLeftWheel;
		driving.FrontRightWheel = bot.FrontRightWheel;
		driving.BackLeftWheel = Ui<WheelCollider>("BackLeftWheel", car.transform);
		driving.BackRightWheel = Ui<WheelCollider>("BackRightWheel", car.transform);
		// Five gear ratios from 4.2 down to 1; the curves below hold 1 at every key, so torque and
		// steering factors stay 1 at any speed.
		driving.GearRatio = new[] { 4.2f, 2.5f, 1.7f, 1.3f, 1f };
		driving.TorqueCoeffCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
		driving.SteeringSpeedVal = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1f), new Keyframe(1f, 1f));
		driving.SteeringSensCurve = driving.AbsoluteSpeed2Steering = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
		nitro.carMode = modeSwitcher;
		nitro.carSyncData = bot.carSyncData;
		// The parts the nitro sets flags on; their own work is not run here.
		nitro.car = driving;
		nitro.carSkids = car.AddComponent<CarSkidmarks>();
		nitro.carEngineSound = car.AddComponent<CarEngineSound>();
		// Skid marks and engine sound are added only so the nitro has them to flag, and stay
		// disabled.
		nitro.carSkids.enabled = nitro.carEngineSound.enabled = false;
		// Two separate sources, one for the nitro starting and one for it stopping.
		nitro.nitroStart = car.AddComponent<AudioSource>();
		nitro.nitroStop = car.AddComponent<AudioSource>();
		car.AddComponent<CarParameterConverter>();

		// The body is built by CarConstructor from the model's body prefab, under bodyParent.
		CarConstructor constructor = car.AddComponent<CarConstructor>();
		constructor.carData = carData;
		constructor.modeSwitcher = modeSwitcher;
		constructor.bodyParent = Child("BodyParent", car.transform);
		// No field refers to bodySpring; it exists only as a named child of the car.
		Child("bodySpring", car.transform);
		constructor.carVisibleSwitcher = car.AddComponent<CarVisibleSwitcher>();
		car.AddComponent<CarVisibleHelper>();
		constructor.decals = car.AddComponent<DecalCustomization>();
		// One empty decal texture and the body and parts materials, loaded from Resources.
		constructor.carDecalsTextures = new List<Texture> { (Texture)Resources.Load("decal_empty", typeof(Texture)) };
		constructor.carBaseMaterials = new[] { (Material)Resources.Load("car_body", typeof(Material)), (Material)Resources.Load("car_parts", typeof(Material)) };
		// One cubemap loader goes to the constructor and, below, to all four cubemap slots of the
		// paint.
		constructor.cubemapLoader = car.AddComponent<JpegCubemapLoader>();
		constructor.rearFlareRacing = (GameObject)Resources.Load("RearFlareRacing", typeof(GameObject));
		// The rear flare prefab gets its FixedSizeFlare before the car is built from it.
		constructor.rearFlareRacing.AddComponent<FixedSizeFlare>();
		PaintCustomization paint = constructor.colors = Customization<PaintCustomization>(constructor);
		paint.garageCubemapGloss = paint.garageCubemapMat = paint.raceCubemapGloss = paint.raceCubemapMat = constructor.cubemapLoader;
		// Only the text material is set on the parts customization, beyond the links Customization
		// sets.
		Customization<CarVisualPartsCustomization>(constructor).textMaterial = (Material)Resources.Load("car_part_text", typeof(Material));
		GameObject fire = (GameObject)Resources.Load("NitroFire", typeof(GameObject));
		// The nitro fire's renderer starts disabled, so the fire is not drawn while the nitro is
		// off.
		fire.AddComponent<MeshRenderer>().enabled = false;
		fire.AddComponent<NitroEffect>();
		car.AddComponent<NitroEffectToggle>().firePrefab = fire;
		return car;
	}

	/// <summary>
	/// Adds a customization next to the constructor and points it at the constructor, its car data
	/// and its mode switcher, the same three links for every kind.
	/// </summary>
	static T Customization<T>(CarConstructor constructor) where T : BaseVisualCustomization
	{
		T customization = constructor.gameObject.AddComponent<T>();
		customization.constructor = constructor;
		customization.carData = constructor.carData;
		customization.carMode = constructor.modeSwitcher;
		return customization;
	}

	// The car models' bodies as the project's Resources hold them: the body mesh, the part and wheel
	// locators, the light points and the model's tuning setup.
	internal static void CarBodies()
	{
		// One body prefab for each CarModel value, loaded by the value's name, so whatever model a
		// car has finds its body.
		foreach (S.CarModel model in Enum.GetValues(typeof(S.CarModel)))
		{
			GameObject prefab = (GameObject)Resources.Load(model.ToString(), typeof(GameObject));
			CarPrefab body = prefab.AddComponent<CarPrefab>();
			// The body, spoiler, wheel and light locators are bare children at the prefab's
			// origin; only their presence and, for the turbo light, rotation matter here.
			body.body = Child("body", prefab.transform).gameObject;
			body.body.AddComponent<MeshFilter>();
			body.body.AddComponent<MeshRenderer>();
			body.spoiler = Child("spoiler", prefab.transform);
			body.cameraList = new CarPrefab.CamerasList();
			body.wheelsList = new CarPrefab.WheelsList { fl = Child("fl", prefab.transform), fr = Child("fr", prefab.transform), rl = Child("rl", prefab.transform), rr = Child("rr", prefab.transform) };
			// Two front flares and one rear flare.
			body.frontFlares = new[] { Child("frontFlare", prefab.transform), Child("frontFlare", prefab.transform) };
			body.rearFlares = new[] { Child("rearFlare", prefab.transform) };
			body.turboLights = new[] { Child("turboLight", prefab.transform) };
			// Turned 180 degrees about Y, so the turbo light faces backwards, along -z.
			body.turboLights[0].localRotation = Quaternion.Euler(0f, 180f, 0f);
			// Each prefab's tuning setup carries the model it was loaded for.
			prefab.AddComponent<CarTuningSetup>().carModel = model;
		}
	}

	// A looped route of eight waypoints round a circle, the start at the first, a restore point at
	// every second one and the start positions on the way to the start line.
	internal static Route BuildRoute()
	{
		GameObject routeObject = new GameObject("Route");
		routeObject.tag = "Route";
		routeObject.AddComponent<PhotonView>();
		Route route = routeObject.AddComponent<Route>();
		Waypoint[] waypoints = new Waypoint[8];
		for (int i = 0; i < waypoints.Length; i++)
		{
			// Waypoint i sits at angle 2πi/8 on a circle of radius 100 round the origin: i = 0 at
			// (100, 0, 0), i = 2 at (0, 0, 100).
			float angle = Mathf.PI * 2f * i / waypoints.Length;
			waypoints[i] = Ui<Waypoint>("wp", routeObject.transform);
			waypoints[i].transform.position = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * 100f;
			// Empty branch lists: the route has no forks.
			waypoints[i].alternativeNext = new List<Waypoint>();
			waypoints[i].additionalPrev = new List<Waypoint>();
			// The odd waypoints 1, 3, 5 and 7 get a restore point at their own position.
			if (i % 2 == 1)
			{
				waypoints[i].restorePoint = Ui<RestorePoint>("restore", waypoints[i].transform);
				waypoints[i].restorePoint.transform.position = waypoints[i].transform.position;
			}
		}
		for (int i = 0; i < waypoints.Length; i++)
		{
			// next and prev wrap round, closing the loop: 7's next is 0 and 0's prev is 7. Adding
			// Length before the modulo keeps it from going negative, (0 + 8 - 1) % 8 = 7.
			waypoints[i].next = waypoints[(i + 1) % waypoints.Length];
			waypoints[i].prev = waypoints[(i + waypoints.Length - 1) % waypoints.Length];
		}
		route.startWaypoints = new[] { waypoints[0] };
		// The waypoints are also saved as route data for the Newbie class and written into Route's
		// private routes list by reflection, as a saved route would be.
		RouteWaypointData[] saved = waypoints.Select(x => new RouteWaypointData(x, x.transform, null)).ToArray();
		RouteData routeData = new RouteData { maxCarClass = S.CarClass.Newbie, waypoints = saved };
		typeof(Route).GetField("routes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(route, new List<RouteData> { routeData });
		// One start place for each client allowed by MatchMaking.
		for (int i = 0; i < MatchMaking.MaxClients; i++)
		{
			Transform place = new GameObject("start" + i).transform;
			place.parent = routeObject.transform;
			// The places lie on the stretch from waypoint 7 to waypoint 0, the start: place 0 at
			// 60% of the way, place 1 at 70%, each next one 10% nearer the start line.
			place.position = Vector3.Lerp(waypoints[7].Position, waypoints[0].Position, 0.6f + 0.1f * i);
			route.startPositions.Add(new RouteSpawnPoint { transform = place });
		}
		return route;
	}

	// The race scene as it holds Main (tagged "Main", with the race's controllers, track managers,
	// HUD and results screen), the camera and a route.
	internal static Main BuildRaceScene()
	{
		// The player car prefab, the bodies and the route are built before Main is created and
		// activated, so they exist when the race scene starts.
		PlayerCarPrefab();
		CarBodies();
		BuildRoute();
		GameObject camera = new GameObject("DefaultCamera");
		camera.tag = "DefaultCamera";
		camera.AddComponent<CameraAligner>();

		GameObject mainObject = new GameObject("Main");
		mainObject.tag = "Main";
		// Main stays inactive until every field below is set, and is activated at the end.
		mainObject.SetActive(false);
		Main main = mainObject.AddComponent<Main>();
		main.tutorialPanel = new GameObject("TutorialPanel");
		main.mobileTutorialPanel = new GameObject("MobileTutorialPanel");
		main.carCamera = Ui<CarCameras>("CarCamera", mainObject.transform);
		main.carLabelsPanel = new GameObject("CarLabels").transform;
		main.carLabelsPanel.parent = mainObject.transform;
		main.criticalErrorWindow = Popup("CriticalErrorWindow", mainObject.transform);
		main.okCancelPopupWindow = Popup("OkCancelPopupWindow", mainObject.transform);
		main.routeSwitcher = mainObject.AddComponent<RouteSwitcher>();
		RaceController raceController = main.raceController = mainObject.AddComponent<RaceController>();
		raceController.routeSwitcher = main.routeSwitcher;
		raceController.startLight = mainObject.AddComponent<StartLight>();
		// Three start lights and an audio source for the start light to play.
		raceController.startLight.lights = new List<GameObject> { new GameObject("Light1"), new GameObject("Light2"), new GameObject("Light3") };
		raceController.startLight.audioSrc = mainObject.AddComponent<AudioSource>();
		// The wrong-way label is the Text that
		// ACarTurnedRoundPastAWaypointIsWarnedOfTheWrongWayUntilItFacesForwardAgain watches.
		mainObject.AddComponent<WrongWayInfo>().wrongWayLabel = Ui<Text>("WrongWay", mainObject.transform);
		CarControls touchControls = mainObject.AddComponent<CarControls>();
		touchControls.LeftButton = new GameObject("Left");
		touchControls.RightButton = new GameObject("Right");
		touchControls.AccButton = new GameObject("Acc");
		touchControls.BrakeButton = new GameObject("Brake");
		// The pause and reset-car controls, each with a Button to take its clicks.
		IngameSystemControls controls = mainObject.AddComponent<IngameSystemControls>();
		controls.PauseButton = new GameObject("Pause");
		controls.pauseButtonEvents = controls.PauseButton.AddComponent<Button>();
		controls.ResetCarButton = new GameObject("ResetCar");
		controls.resetCarEvents = controls.ResetCarButton.AddComponent<Button>();
		IngameViewModel hud = Ui<IngameViewModel>("HUD", mainObject.transform);
		// The HUD's view model gets an NguiRootContext as its View.
		hud.View = hud.gameObject.AddComponent<NguiRootContext>();

		ResultsScreen results = main.resultsScreen = Ui<ResultsScreen>("ResultsScreen", mainObject.transform);
		results.posLabel = Ui<Text>("Pos", results.transform);
		results.timesLabel = Ui<Text>("Times", results.transform);
		results.namesLabel = Ui<Text>("Names", results.transform);
		results.moneyLabel = Ui<Text>("Money", results.transform);
		results.xpLabel = Ui<Text>("Xp", results.transform);
		results.okButton = Ui<Button>("Ok", results.transform);
		results.caption = new GameObject("Caption");
		results.starsGroup = new GameObject("Stars");
		results.stars = new[] { new GameObject("Star1"), new GameObject("Star2"), new GameObject("Star3") };
		results.finishPhotoLocs = new[] { new GameObject("First").transform, new GameObject("Second").transform, new GameObject("Third").transform };
		results.topRacerInfoPrefab = (GameObject)Resources.Load("TopRacerInfo", typeof(GameObject));
		TopRacerInfo info = results.topRacerInfoPrefab.AddComponent<TopRacerInfo>();
		// All nine label fields of TopRacerInfo share one Text component.
		info.carName = info.moneyInfo = info.moneyBonusInfo = info.timeInfo = info.bestLapInfo = info.xpInfo = info.xpBonusInfo = info.nameInfo = info.posInfo = results.topRacerInfoPrefab.AddComponent<Text>();
		info.positionView = results.topRacerInfoPrefab;
		results.raceResultsProcessor = mainObject.AddComponent<RaceResultsProcessor>();

		// The quick race's track manager records laps with its TrackRecorder and clones a disabled
		// TrackPlayer prototype, viewed as the player_car prefab, to play a ghost.
		TrackManagerQuickRace quickRace = mainObject.AddComponent<TrackManagerQuickRace>();
		quickRace.raceController = raceController;
		quickRace.resultsScreen = results;
		quickRace.trackRecorder = mainObject.AddComponent<TrackRecorder>();
		quickRace.trackPlayerPrototype = Ui<TrackPlayer>("TrackPlayer", mainObject.transform);
		quickRace.trackPlayerPrototype.viewPrototype = ((GameObject)Resources.Load("player_car", typeof(GameObject))).transform;
		quickRace.trackPlayerPrototype.enabled = false;
		// The network track manager gets only the race controller.
		main.trackManagerNetwork = mainObject.AddComponent<TrackManagerNetwork>();
		main.trackManagerNetwork.raceController = raceController;
		mainObject.SetActive(true);
		return main;
	}

	/// <summary>
	/// A popup window with its OK and cancel buttons, each on a child object of its own.
	/// </summary>
	static BasePopupWindowUgui Popup(string name, Transform parent)
	{
		BasePopupWindowUgui popup = Ui<BasePopupWindowUgui>(name, parent);
		popup.okButton = Ui<Button>("Ok", popup.transform);
		popup.cancelButton = Ui<Button>("Cancel", popup.transform);
		return popup;
	}

	// Drives the car through the next waypoints, just past each of them, the given frames each.
	internal static void Drive(WaypointAgent car, int waypoints, int frames = 1)
	{
		// Starts from the car's current target, the next waypoint it has to pass.
		Waypoint target = car.GetTarget(0);
		for (int i = 0; i < waypoints; i++)
		{
			// The car is set 5% of the way from the target to the waypoint after it, just past the
			// target; the target then moves on along next, not by what the agent reports, so each
			// pass must be registered within the given frames. Drive(player, 25) on this route
			// crosses the start line and drives three laps of eight.
			car.transform.position = Vector3.Lerp(target.Position, target.next.Position, 0.05f);
			EngineLoop.Step(frames);
			target = target.next;
		}
	}

	// A player past the tutorial, on a phone, offline or with the game server.
	public static void BootPastTutorial(string dataPath, bool online = false)
	{
		Application.platform = RuntimePlatform.Android;
		// Unlike BootPhone, Global is created first and set up before initialisation: the tutorial
		// is switched off, and the online flag goes to isServerDebug.
		Global global = GamePlayer.CreateGlobal(dataPath);
		global.isTutorialEnabled = false;
		global.isServerDebug = online;
		bool initDone = false;
		Global.CallAfterInit(() => initDone = true);
		// Up to 1000 frames for Global's initialisation to call back.
		Assert.True(EngineLoop.RunUntil(() => initDone, 1000));
	}

	// The track's scene is loaded and holds its objects; the start lights run until the race begins.
	internal static WaypointAgent RaceScene(string track)
	{
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == track + "Scene", 100));
		Main main = BuildRaceScene();
		// The start lights get up to 500 frames before the race begins.
		Assert.True(EngineLoop.RunUntil(() => main.raceController.IsInRace, 500));
		return main.player.GetComponent<WaypointAgent>();
	}

	// A quick race, as the quick race button starts it.
	static WaypointAgent QuickRace(string dataPath, string track)
	{
		BootPastTutorial(dataPath);
		Global.instance.mode = RacingMode.QUICK_RACE;
		Global.MatchMaking.StartRaceImmediately(track);
		return RaceScene(track);
	}

	[Fact]
	public void AQuickRaceRunsFromTheStartLightsToTheResultsAndKeepsItsTimeUnderItsTrack()
	{
		WaypointAgent player = QuickRace(this.dataPath, "track_nascar");
		RaceController raceController = Main.instance.raceController;
		// A Newbie car on track_nascar: one lap for the class and two for the track.
		Assert.Equal(3, raceController.TotalLaps);
		// A car sliding to its right has its centre of mass shifted to that side.
		player.rigidbody.velocity = player.transform.right * 3f;
		EngineLoop.Step();
		Assert.True(player.rigidbody.centerOfMass.x > 0f);
		// The sideways speed is cleared so it does not carry into the laps driven below.
		player.rigidbody.velocity = Vector3.zero;
		// 25 waypoints: 1 to cross the start line, then 8 for each of the 3 laps.
		Drive(player, 1 + 8 * 3);
		// After the last lap the car is on lap 3 and the race is over; the results screen then
		// shows within 10 frames.
		Assert.Equal(3, player.CurrentLap);
		Assert.False(raceController.IsInRace);
		EngineLoop.Step(10);
		Assert.True(Main.instance.resultsScreen.gameObject.activeSelf);
		// Three laps driven, and lastResults holds three entries.
		Assert.Equal(3, Global.instance.lastResults.Count);
		S.RaceTime time = Assert.Single(Global.UserProfile.raceTimes);
		// One race time is stored, under the track's name, with a race count of 2.
		Assert.Equal(("track_nascar", 2), (time.trackName, time.raceCount));
		// The race wore the car.
		Assert.True(player.GetComponent<CarDurabilityModel>().GetDamagePercent() > 0f);

		// The phone's back key on the results screen leaves for the menu, which runs on.
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Step();
		// The menu scene is loaded and timeScale is back at 1, so the menu is not left paused.
		Assert.Equal(("menu_01", 1f), (Application.loadedLevelName, Time.timeScale));
	}

	[Fact]
	public void ACampaignRaceWithBotsEndsWithPositionsStarsSavedAndPrizeMoneyPaid()
	{
		BootPastTutorial(this.dataPath);
		// The menu's view model holds its context; the cup screen's first race is clicked.
		new MainMenuContext();
		// The first race of the Newbie cup, clicked as the cup screen's button would be; it leads
		// to track_sandy.
		RaceContext race = new CupModel(S.CarClass.Newbie).viewModel.Races.GetItem(0);
		race.OnClick();
		WaypointAgent player = RaceScene("track_sandy");
		RaceController raceController = Main.instance.raceController;
		// Every car but the player, all three expected in the bot role.
		WaypointAgent[] bots = raceController.Cars.Where(x => x != player).ToArray();
		Assert.Equal(3, bots.Length);
		Assert.All(bots, x => Assert.Equal(CarMode.BOT_MINE, x.GetComponent<CarModeSwitcher>().mode));
		// Read once the race has begun and used for the waypoint counts below.
		int laps = raceController.TotalLaps;

		// A bot wins; the player, last on the grid, drives past the two others.
		Drive(bots[0], 1 + 8 * laps);
		Assert.Equal(3, raceController.PlayerPos);
		// Four waypoints of the player's bring it from third to first among the cars still racing.
		Drive(player, 4);
		Assert.Equal(1, raceController.PlayerPos);
		int money = Global.MoneySystem.GetMoney().Ingame;
		// 8 × laps - 3 more waypoints make 8 × laps + 1 in all with the 4 above, which ends the
		// player's race.
		Drive(player, 8 * laps - 3);
		EngineLoop.Step(10);
		Assert.True(Main.instance.resultsScreen.gameObject.activeSelf);
		// The player finishes second behind the bot, and the campaign race state is expected to
		// keep two stars and pay prize money.
		Assert.Equal(2, CampaignStateHelper.GetRaceState(race.data).stars);
		Assert.True(Global.MoneySystem.GetMoney().Ingame > money);
	}

	// The track vote menu as the menu scene holds it, with its race button prototype.
	static RacingMenu TrackSelectMenu()
	{
		// A camera tagged MainCamera, for the menu's UI to find.
		new GameObject("UICamera").AddComponent<Camera>().tag = "MainCamera";
		GameObject menuObject = new GameObject("TrackSelect");
		menuObject.SetActive(false);
		RacingMenu menu = menuObject.AddComponent<RacingMenu>();
		menu.loadingLogoPrefab = (GameObject)Resources.Load("LoadingLogo", typeof(GameObject));
		menu.loadingIndicatorPosition = menuObject.transform;
		menu.raceButtonsParent = menuObject.transform;
		menu.raceButtonsWindow = menuObject.AddComponent<UIWindow>();
		// No buttons to hide, and two icon places.
		menu.buttonsToHide = new GameObject[0];
		menu.iconPositions = new List<Vector2> { Vector2.zero, Vector2.one };
		GameObject prototype = (GameObject)Resources.Load("RaceButton", typeof(GameObject));
		// Race buttons are copied from this prototype, which carries the icon, checkbox, labels
		// and state sprites a button fills in.
		RaceButton button = menu.raceButtonPrototype = prototype.AddComponent<RaceButton>();
		button.icon = prototype.AddComponent<UISprite>();
		button.checkbox = prototype.AddComponent<UICheckbox>();
		button.trackName = prototype.AddComponent<UILocalize>();
		button.votes = prototype.AddComponent<UILocalize>();
		button.idleState = prototype.AddComponent<UISprite>();
		button.votedState = prototype.AddComponent<UISprite>();
		prototype.AddComponent<UIWindowAnchor>();
		menuObject.SetActive(true);
		return menu;
	}

	[Fact]
	public void ANetworkRaceConnectsTakesTheVoteAndRunsToTheResults()
	{
		BootPastTutorial(this.dataPath);
		// Offline mode is switched off, so the network race really connects.
		PhotonNetwork.offlineMode = false;
		Global.instance.mode = RacingMode.NETWORK;
		RacingMenu menu = TrackSelectMenu();
		// OnShow, sent as the menu opens, must connect to Photon and join a room at once.
		menu.SendMessage("OnShow");
		Assert.True(PhotonNetwork.connected && PhotonNetwork.inRoom);
		// The race buttons are the menu's children that carry a RaceButton; the prototype is not
		// among them.
		RaceButton[] buttons = Enumerable.Range(0, menu.transform.childCount).Select(i => menu.transform.GetChild(i).GetComponent<RaceButton>()).Where(x => x != null).ToArray();
		Assert.Equal(new[] { "track_sandy", "track_nascar" }, buttons.Select(x => x.RaceData.sceneName));

		// Clicking the second button votes for track_nascar: its race state gets one voter and
		// track_sandy's none.
		buttons[1].SendMessage("OnClick");
		Assert.Equal(new[] { 0, 1 }, Global.MatchMaking.raceStates.Select(x => x.voters.Count));
		WaypointAgent player = RaceScene("track_nascar");
		// The race holds MaxClients cars in all.
		Assert.Equal(MatchMaking.MaxClients, Main.instance.raceController.Cars.Count);
		Drive(player, 1 + 8 * Main.instance.raceController.TotalLaps);
		EngineLoop.Step(10);
		Assert.True(Main.instance.resultsScreen.gameObject.activeSelf);
		// Exactly one result from the owner for the final lap.
		Assert.Single(Global.instance.lastResults, x => x.userId == Global.SocialNetwork.Owner.uid && x.lap == Main.instance.raceController.TotalLaps);
	}

	[Fact]
	public void TheRouteHandsEachPlayerAFreeStartPlaceAndTellsTheOneTooManyThatNoneIsLeft()
	{
		BootPastTutorial(this.dataPath);
		// Offline mode, so the route hands out its places without a network.
		PhotonNetwork.offlineMode = true;
		Route route = BuildRoute();
		List<Vector3> places = new List<Vector3>();
		int noneLeft = 0;
		route.OnPositionReady += (position, rotation) => places.Add(position);
		route.OnNoPositionsLeft += () => noneLeft++;
		// One request more than MaxClients: each of the first MaxClients gets a place through
		// OnPositionReady, the last gets OnNoPositionsLeft.
		for (int i = 0; i <= MatchMaking.MaxClients; i++)
		{
			route.RequestFreeSpawnpoint(null);
		}
		// Sorted by x, so the order the places are handed out in does not matter; from waypoint 7
		// (x about 70.7) to waypoint 0 (x 100) every place has an x of its own.
		Assert.Equal(route.startPositions.Select(x => x.transform.position).OrderBy(x => x.x), places.OrderBy(x => x.x));
		Assert.Equal(1, noneLeft);
	}

	[Fact]
	public void ASoundNearTheCameraShakesItUntilItsSourceIsGone()
	{
		QuickRace(this.dataPath, "track_nascar");
		// The car camera is the main camera, with the listener and the shake presets.
		GameObject cameraObject = Main.instance.carCamera.gameObject;
		cameraObject.AddComponent<Camera>().tag = "MainCamera";
		cameraObject.AddComponent<AudioListener>();
		CameraShake shake = cameraObject.AddComponent<CameraShake>();
		shake.presets = new[] { new CameraShakePreset { id = "engine" } };
		// A loud thing on the track, next to the camera.
		GameObject source = new GameObject("Plane");
		source.transform.position = cameraObject.transform.position;
		CameraSoundShake soundShake = source.AddComponent<CameraSoundShake>();
		soundShake.soundSource = source.AddComponent<AudioSource>();
		soundShake.soundSource.maxDistance = 100f;
		soundShake.shakePreset = "engine";
		// Two frames with the source beside the camera must set a shake intensity; two frames
		// after the source is destroyed it must be null again.
		EngineLoop.Step(2);
		Assert.NotNull(shake.Intensity);
		UnityEngine.Object.Destroy(source);
		EngineLoop.Step(2);
		Assert.Null(shake.Intensity);
	}

	[Fact]
	public void TheNavigationTargetLeadsACarOnTheRouteLineByItsDistance()
	{
		Waypoint start = BuildRoute().startWaypoints[0];
		Transform car = new GameObject("Car").transform;
		// A quarter of the way from the start waypoint to the next one.
		car.position = Vector3.Lerp(start.Position, start.next.Position, 0.25f);
		NavigationTarget target = new GameObject("NavigationTarget").AddComponent<NavigationTarget>();
		target.currentWaypoint = start;
		target.observable = car;
		target.targetDistance = 20f;
		EngineLoop.Step();
		// Checked to three decimals: the target must end 20 units from the car. Neighbouring
		// waypoints are 2 × 100 × sin(π/8), about 76.5, apart, so the car at about 19.1 and the
		// target at about 39.1 are on the same stretch.
		Assert.Equal(20f, Vector3.Distance(car.position, target.transform.position), 3);
	}

	[Fact]
	public void TheResetKeyPutsTheCarBackOnItsLastRestorePoint()
	{
		WaypointAgent player = QuickRace(this.dataPath, "track_nascar");
		// Four waypoints, 50 frames each.
		Drive(player, 4, 50);
		// The waypoint just before the current target, the last one passed; the test needs it to
		// carry a restore point.
		Waypoint passed = player.GetTarget(0).prev;
		Assert.NotNull(passed.restorePoint);

		// The car leaves the road on the way to the next waypoint.
		player.transform.position = Vector3.Lerp(passed.Position, passed.next.Position, 0.3f) * 1.2f;
		// R is the reset key; one frame must put the car exactly on the restore point.
		Input.PressKey(KeyCode.R);
		EngineLoop.Step();
		Assert.Equal(passed.restorePoint.transform.position, player.transform.position);
	}

	[Fact]
	public void ACarTurnedRoundPastAWaypointIsWarnedOfTheWrongWayUntilItFacesForwardAgain()
	{
		WaypointAgent player = QuickRace(this.dataPath, "track_nascar");
		Drive(player, 4);
		Text warning = Main.instance.GetComponent<WrongWayInfo>().wrongWayLabel;
		// Two waypoints before the current target, so the turned car drives back past a waypoint
		// it has already passed.
		Waypoint behind = player.GetTarget(0).prev.prev;
		// The car turns round and drives back past the waypoint behind the one it passed last.
		player.transform.position = Vector3.Lerp(behind.prev.Position, behind.Position, 0.9f);
		player.transform.rotation = Quaternion.LookRotation(behind.prev.Position - behind.Position);
		// Two frames facing backwards must show the warning; one frame facing along the route
		// again must hide it.
		EngineLoop.Step(2);
		Assert.True(warning.enabled);
		player.transform.rotation = Quaternion.LookRotation(behind.Position - behind.prev.Position);
		EngineLoop.Step();
		Assert.False(warning.enabled);
	}

	[Fact]
	public void ATimeTrialRecordsALapAndPlaysItAsTheGhost()
	{
		BootPastTutorial(this.dataPath);
		// No racing mode, as a time trial runs.
		Global.instance.mode = RacingMode.NULL;
		Main main = BuildRaceScene();
		// The time trial's scene holds the player's car and the track manager with its recorder and ghost player.
		GameObject car = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("player_car", typeof(GameObject)));
		car.GetComponent<CarData>().Car = Global.Server.GetOrCreatePlayerCar();
		// Set to the player's role first, so its agent and input are switched on.
		car.GetComponent<CarModeSwitcher>().Init(CarMode.PLAYER_PVP_MINE);
		GameObject managerObject = new GameObject("TrackManager");
		managerObject.SetActive(false);
		TrackManager manager = managerObject.AddComponent<TrackManager>();
		manager.playerCar = car.GetComponent<WaypointAgent>();
		// The race controller of the scene built above.
		manager.raceController = main.raceController;
		manager.trackRecorder = managerObject.AddComponent<TrackRecorder>();
		manager.trackPlayer = managerObject.AddComponent<TrackPlayer>();
		manager.trackPlayer.viewPrototype = ((GameObject)Resources.Load("player_car", typeof(GameObject))).transform;
		// The ghost player starts disabled, as the other scenes set it up.
		manager.trackPlayer.enabled = false;
		managerObject.SetActive(true);
		EngineLoop.Step();

		// Nine waypoints at 15 frames each: the start line, then one full lap of eight.
		Drive(manager.playerCar, 1 + 8, 15);
		// Exactly one entry has a time above zero, the finished lap; the lap now being recorded is
		// in the list too.
		TrackData lap = Assert.Single(manager.tracks, x => x.totalTime > 0);
		Assert.Same(lap, manager.trackPlayer.Track);
		// 10 to 20 samples for the lap of about 135 frames.
		Assert.InRange(lap.samples.Count, 10, 20);
		// The ghost, tagged Replay, starts at the lap's first sample.
		Assert.Equal(lap.samples[0].position, GameObject.FindGameObjectWithTag("Replay").transform.position);

		// After a slower second lap the first stays the ghost, and the next lap is recorded.
		Drive(manager.playerCar, 8, 20);
		Assert.Equal(3, manager.tracks.Count);
		Assert.Same(lap, manager.trackPlayer.Track);
		Assert.True(manager.tracks[1].totalTime > lap.totalTime);
	}

	// A race scene as far as the pickups read it: Main with its RaceController and pickup log, spawn
	// points, and the PickupsManager that the master spawns with the given kinds of items.
	static PickupsManager PickupScene(int points, params PickupDesc[] descriptors)
	{
		// Offline mode, so this client is the master and spawns the items.
		PhotonNetwork.offlineMode = true;
		GameObject mainObject = new GameObject("Main");
		mainObject.SetActive(false);
		Main main = mainObject.AddComponent<Main>();
		main.tutorialPanel = new GameObject("TutorialPanel");
		main.mobileTutorialPanel = new GameObject("MobileTutorialPanel");
		main.raceController = mainObject.AddComponent<RaceController>();
		main.raceController.startLight = mainObject.AddComponent<StartLight>();
		main.raceController.startLight.lights = new List<GameObject>();
		main.pickupsLog = Ui<PickupLog>("PickupLog", mainObject.transform);
		main.pickupsLog.pickupLabelPrefab = (GameObject)Resources.Load("PickupLabel", typeof(GameObject));
		main.pickupsLog.pickupLabelPrefab.AddComponent<Text>();
		main.pickupsLog.pickupLabelPrefab.AddComponent<PickupLogItem>();
		mainObject.SetActive(true);
		// Each point is tagged ItemSpawnPoint and has a PhotonView for its network calls.
		for (int i = 0; i < points; i++)
		{
			GameObject point = new GameObject("Point" + i);
			point.tag = "ItemSpawnPoint";
			point.AddComponent<PhotonView>();
			point.AddComponent<PickupSpawnPoint>();
		}
		GameObject managerObject = new GameObject("PickupsSpawnManager");
		managerObject.SetActive(false);
		PickupsManager manager = managerObject.AddComponent<PickupsManager>();
		// The item kinds are set while the manager is inactive, so they are in place when it
		// wakes.
		manager.descriptors = descriptors.ToList();
		managerObject.SetActive(true);
		return manager;
	}

	/// <summary>
	/// Tags the item so Spawned finds its copies; every kind gets probability 1, so only the
	/// weights left decide between kinds.
	/// </summary>
	static PickupDesc Kind(PICKUP_TYPE type, PickupItem item)
	{
		item.tag = "Pickup";
		return new PickupDesc { type = type, itemPrefab = item.gameObject, probability = 1f };
	}

	/// <summary>
	/// Only copies, whose names end in "(Clone)", so the prefab items, also tagged Pickup, are not
	/// counted.
	/// </summary>
	static GameObject[] Spawned()
	{
		return GameObject.FindGameObjectsWithTag("Pickup").Where(x => x.name.EndsWith("(Clone)")).ToArray();
	}

	[Fact]
	public void ACarDrivingThroughAMoneyPickupCollectsItsMoneyOnce()
	{
		Assert.True(GamePlayer.Boot(this.dataPath));
		MoneyPickup money = new GameObject("Money").AddComponent<MoneyPickup>();
		money.moneyToAdd = 75f;
		// The money item comes back 3 seconds after it is taken.
		PickupScene(1, Kind(PICKUP_TYPE.MONEY_MED, money)).itemRespawnDelay = 3;
		// The item is spawned when the race begins.
		Main.instance.raceController.OnRaceBegin();
		GameObject item = Assert.Single(Spawned());

		// The player's car.
		GameObject car = new GameObject("Car");
		car.AddComponent<Rigidbody>();
		Collider body = car.AddComponent<BoxCollider>();
		car.AddComponent<CarData>().Car = Global.Server.GetOrCreatePlayerCar();
		CarModeSwitcher mode = car.AddComponent<CarModeSwitcher>();
		mode.playerPvpMineComponents = new List<Behaviour>();
		mode.Init(CarMode.PLAYER_PVP_MINE);
		CarPickupProcess pickups = car.AddComponent<CarPickupProcess>();
		// Two triggers by the same collider must collect the money only once: 75, not 150.
		item.SendMessage("OnTriggerEnter", body);
		item.SendMessage("OnTriggerEnter", body);
		Assert.Equal(75, pickups.GetCollectedMoney());
		// One frame later the item is gone and its point is free.
		EngineLoop.Step();
		Assert.Empty(Spawned());
		Assert.True(GameObject.FindGameObjectWithTag("ItemSpawnPoint").GetComponent<PickupSpawnPoint>().IsFree());

		// The item comes back and is picked again: the log's older line moves up above the new one.
		Assert.True(EngineLoop.RunUntil(() => Spawned().Length == 1, 1000));
		Spawned()[0].SendMessage("OnTriggerEnter", body);
		EngineLoop.Step(20);
		Transform log = Main.instance.pickupsLog.transform;
		// Two log lines: the older one lifted to heightOffset, the newer one at 0.
		Assert.Equal(new[] { (float)Main.instance.pickupsLog.heightOffset, 0f }, Enumerable.Range(0, log.childCount).Select(i => log.GetChild(i).localPosition.y));
	}

	[Fact]
	public void ASpawnPointHoldsOneItemOfTheKindTheChanceFallsOnAmongTheWeightsLeft()
	{
		Assert.True(GamePlayer.Boot(this.dataPath));
		PickupItem nitro = new GameObject("Nitro").AddComponent<PickupItem>();
		MoneyPickup money = new GameObject("Money").AddComponent<MoneyPickup>();
		money.moneyToAdd = 150f;
		PickupsManager manager = PickupScene(2, Kind(PICKUP_TYPE.NITRO_MIN, nitro), Kind(PICKUP_TYPE.MONEY_MED, money));
		PickupSpawnPoint[] points = GameObject.FindGameObjectsWithTag("ItemSpawnPoint").Select(x => x.GetComponent<PickupSpawnPoint>()).ToArray();

		// A point holds one item: the first try spawns, the second on the same point fails.
		Assert.True(points[0].TrySpawnItem(0.9f));
		Assert.False(points[0].TrySpawnItem(0.1f));
		// A money item of 150 takes the money weight down to zero, so no chance falls on it now.
		Assert.Equal(0f, manager.GetProportionValueByID(PICKUP_TYPE.MONEY_MED).Proportion);
		// With the money's weight at zero, 0.9 on the second point can only fall on nitro.
		Assert.True(points[1].TrySpawnItem(0.9f));
		Assert.Equal(new[] { "Money(Clone)", "Nitro(Clone)" }, Spawned().Select(x => x.name).OrderBy(x => x));
		// Each point has spawned exactly one item.
		Assert.Equal(new[] { 1, 1 }, points.Select(x => x.GetSpawnCount()));
	}

	[Fact]
	public void ServerTimeFollowsTheServerClockAndAMovedDeviceClockIsADesync()
	{
		ServerSyncedTime serverTime = new GameObject("Server").AddComponent<ServerSyncedTime>();
		List<string> desyncs = new List<string>();
		serverTime.OnTimeDesync += desyncs.Add;
		// Unix seconds an hour ahead of the device clock.
		long hourAhead = TimeUtils.ConvertToUnixTimestamp(DateTime.UtcNow) + 3600;
		// Two answers 2 seconds apart agree with each other, so there is no desync, and TimeNow
		// runs about 3600 seconds ahead; the range allows for the 2-second step and for rounding.
		serverTime.SyncTime(new S.ResponseHeader { serverTime = hourAhead });
		serverTime.SyncTime(new S.ResponseHeader { serverTime = hourAhead + 2 });
		Assert.InRange((serverTime.TimeNow - DateTime.UtcNow).TotalSeconds, 3599, 3603);
		Assert.Empty(desyncs);

		// The device clock was set an hour forward between two answers.
		serverTime.SyncTime(new S.ResponseHeader { serverTime = hourAhead - 3600 });
		Assert.Single(desyncs);
		Assert.InRange((serverTime.TimeNow - DateTime.UtcNow).TotalSeconds, -2, 3);
	}
}
