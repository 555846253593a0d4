/*
 * Online tests: before each test the constructor starts a game server on an unused loopback port
 * with a random signature key, and the game is then booted with the online flag and driven frame
 * by frame with EngineLoop. Race and menu scenes are assembled here from bare components instead
 * of being loaded, with helpers for a race scene, a car and a scene with replay recording. The
 * tests cover the profile kept on the server across boots, a boot the server refuses, the
 * leaderboard pages after a race, a bundle download tried again after it failed, and ghost replays
 * recorded from one race and played in the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

// The online start (ServerOnline, SocialNetworkVKDebug) against the stand-in game server on a free loopback port, reached through http_proxy.
public class OnlineTests : GameTest, IDisposable
{
	/// <summary>
	/// Started in the constructor and stopped in Dispose, so every test gets a fresh server with no
	/// profiles or records from earlier tests.
	/// </summary>
	readonly GameServer server;

	public OnlineTests()
	{
		// Binding port 0 lets the operating system pick an unused port; the listener is stopped at
		// once so that GameServer can bind the same port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		// The key goes to GAME_SIGNATURE_KEY and to the server alike; ABootTheServerRefusesFails
		// changes only the environment copy, and the boot then fails.
		string key = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
		Environment.SetEnvironmentVariable("GAME_SIGNATURE_KEY", key);
		// Through the stubs' EnvironmentProxy every HTTP request goes to this address, whatever
		// host its URL names, so the game reaches the local server without knowing its port.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		this.server = new GameServer(port, key);
		this.server.Start();
	}

	/// <summary>
	/// Because this class lists IDisposable again, the interface call lands on this method, which
	/// hides GameTest's. It stops the server and clears both variables before running the base
	/// cleanup; with http_proxy empty, EnvironmentProxy bypasses the proxy for later tests.
	/// </summary>
	public new void Dispose()
	{
		this.server.Stop();
		Environment.SetEnvironmentVariable("http_proxy", null);
		Environment.SetEnvironmentVariable("GAME_SIGNATURE_KEY", null);
		base.Dispose();
	}

	[Fact]
	public void TheOnlineBootCreatesTheProfileOnTheServerAndTheNextBootReadsItBack()
	{
		Assert.True(GamePlayer.Boot(this.dataPath, true));
		Assert.IsType<ServerOnline>(Global.Server);
		// set_exp and save are DebugConsole commands, and the 200 frames give the save request
		// time to reach the server.
		DebugConsole.Execute("set_exp 500");
		DebugConsole.Execute("save");
		EngineLoop.Step(200);

		// After the reset the second boot can only know Exp 500 from the server's copy of the
		// profile; the check on gamedata7.bin shows that the online boot left no local save file
		// in the data folder.
		EngineLoop.Reset();
		Assert.True(GamePlayer.Boot(this.dataPath, true));
		Assert.Equal(500, (int)Global.UserProfile.player.Exp);
		Assert.False(File.Exists(Path.Combine(this.dataPath, "gamedata7.bin")));
	}

	[Fact]
	public void ABootTheServerRefusesFails()
	{
		// A new random key no longer matches the key the server was started with, so the server
		// refuses the boot and Boot returns false.
		Environment.SetEnvironmentVariable("GAME_SIGNATURE_KEY", Convert.ToHexString(RandomNumberGenerator.GetBytes(16)));
		Assert.False(GamePlayer.Boot(this.dataPath, true));
	}

	/// <summary>
	/// Asserts that a leaderboard list holds exactly one row and returns it; the server is fresh
	/// for each test, so this player is expected to be its only entry.
	/// </summary>
	static LeaderRecordContext Only(EZData.Collection<LeaderRecordContext> rows)
	{
		Assert.Equal(1, rows.Count);
		return rows.GetItem(0);
	}

	// The race scene, asleep until the caller wakes it: Main with its RaceController and start light, the player's car.
	static Main RaceScene()
	{
		GameObject scene = new GameObject("Main");
		// The object stays inactive while its fields are set, so Main and RaceController do not
		// start half wired; the caller activates the scene when it is ready.
		scene.SetActive(false);
		Main main = scene.AddComponent<Main>();
		main.tutorialPanel = new GameObject("TutorialPanel");
		main.mobileTutorialPanel = new GameObject("MobileTutorialPanel");
		main.player = Car("car");
		main.player.GetComponent<CarData>().Car = Global.Server.GetActiveCar();
		main.raceController = scene.AddComponent<RaceController>();
		main.raceController.startLight = scene.AddComponent<StartLight>();
		main.raceController.startLight.lights = new List<GameObject>();
		// The lap count is set here by hand; nothing in these tests counts laps.
		main.raceController.TotalLaps = 2;
		return main;
	}

	// The car prefab, asleep: what a lap's end and the ghost read from it.
	static GameObject Car(string name)
	{
		GameObject car = new GameObject(name);
		// Inactive like the scene, so nothing on the car runs until something activates it.
		car.SetActive(false);
		car.AddComponent<Rigidbody>();
		car.AddComponent<BoxCollider>();
		car.AddComponent<CarData>();
		// An empty list: the replay role has no behaviours of its own to switch on for this car.
		car.AddComponent<CarModeSwitcher>().replayComponents = new List<Behaviour>();
		car.AddComponent<GroupTransparency>();
		car.AddComponent<WaypointAgent>();
		GameObject label = new GameObject("Label");
		label.AddComponent<UnityEngine.UI.Text>();
		// The label's Text is what the lap's end writes into;
		// AReplayWrittenAtALapsEndIsTheGhostOfTheNextRaceOnThatTrack reads the lap time back from
		// it.
		label.transform.parent = car.transform;
		car.AddComponent<Widget3dSpawner>().widgetGameObj = label;
		return car;
	}

	// The TrackManager of a race scene, with its recorder and ghost player.
	static TrackManager ReplayRace()
	{
		Main main = RaceScene();
		TrackManager manager = main.gameObject.AddComponent<TrackManager>();
		manager.raceController = main.raceController;
		manager.playerCar = main.player.GetComponent<WaypointAgent>();
		manager.trackRecorder = main.gameObject.AddComponent<TrackRecorder>();
		manager.trackPlayer = main.gameObject.AddComponent<TrackPlayer>();
		// The ghost view is built from a second sleeping car, not the player's, so the ghost and
		// the player do not share components.
		manager.trackPlayer.viewPrototype = Car("ReplayCar").transform;
		// The ghost player starts disabled; the replay test expects it to hold no Track until a
		// lap has been recorded and sent.
		manager.trackPlayer.enabled = false;
		// Activated only after the manager, recorder and ghost player are all linked, so they
		// start with every reference in place.
		main.gameObject.SetActive(true);
		return manager;
	}

	[Fact]
	public void AfterARacesResultsAreSentEachLeaderboardPageShowsThePlayersRowAndRank()
	{
		Assert.True(GamePlayer.Boot(this.dataPath, true));
		// The tutorial car is made active and given a default server car, so GetActiveCar finds a
		// car when the race scene is built.
		Global.UserProfile.SetActiveCar(Global.TutorialManager.tutorialCar);
		Global.UserProfile.cars.Add(Global.Server.CreateDefaultCar(Global.UserProfile.activeCar));
		// Taken before the race, so the season row's Exp can be compared with the experience this
		// race awarded.
		int expBefore = Global.UserProfile.player.Exp;

		Main main = RaceScene();
		main.gameObject.AddComponent<RaceResultsProcessor>();
		main.gameObject.SetActive(true);
		// The player's car as the results read it.
		GameObject car = new GameObject("car");
		// The viewID matches the viewId of the RaceResult registered below, which is how the
		// results tie that lap to this car.
		car.AddComponent<PhotonView>().viewID = 1001;
		car.AddComponent<CarData>().Car = Global.Server.GetActiveCar();
		Global.instance.mode = RacingMode.QUICK_RACE;
		// One frame lets the newly activated scene start before the finish is registered.
		EngineLoop.Step();
		// The owner's single lap of 61.5 seconds, registered as a lap result and then completed;
		// the 200 frames give the results time to reach the server.
		Global.instance.globalPhotonConnector.CallRegisterFinish(new RaceResult { userId = Global.SocialNetwork.Owner.uid, name = Global.SocialNetwork.Owner.FullName, time = 61.5f, viewId = 1001, lap = 1, lapTime = 61.5f });
		main.raceController.OnRaceComplete();
		EngineLoop.Step(200);

		// The menu's view model and leaderboard (its other models need the rest of the menu scene, which is not built here).
		GameObject menu = new GameObject("MainMenu");
		menu.SetActive(false);
		menu.AddComponent<MainMenuViewModel>().View = menu.AddComponent<NguiRootContext>();
		menu.AddComponent<LeaderModel>();
		menu.SetActive(true);
		// Two frames for the menu components to start before their leaderboard context is read.
		EngineLoop.Step(2);
		LeaderContext leaders = MainMenuViewModel.instance.Context.Leaders;
		// The assertions expect a player id of "Firstname " followed by this name, the owner's uid
		// with "_ln" added.
		string name = Global.SocialNetwork.Owner.uid + "_ln";

		leaders.ShowCurrentSeason();
		EngineLoop.Step(300);
		LeaderRecordContext season = Only(leaders.CurrentSeasonRecords);
		// The season row holds only the experience gained since expBefore, while the all-time row
		// below holds the whole Exp.
		Assert.Equal((1, (int)Global.UserProfile.player.Exp - expBefore), (season.RowNumber, season.Exp));
		Assert.Equal((1, "Firstname " + name), (leaders.PlayerSeasonRecord.RowNumber, leaders.PlayerSeasonRecord.PlayerId));

		// The all-time page is picked before the season page's rows arrive: only its own rows fill its list.
		int allTimeRows = 0;
		// Counts the rows inserted into the all-time list, so a late season answer landing in the
		// wrong list would show up as a second row.
		leaders.AllTimeRecords.OnItemInsert += (position, item) => allTimeRows++;
		leaders.ShowCurrentSeason();
		leaders.ShowAllTime();
		EngineLoop.Step(300);
		Assert.Equal(1, allTimeRows);
		LeaderRecordContext allTime = Only(leaders.AllTimeRecords);
		Assert.Equal((1, (int)Global.UserProfile.player.Exp, "Firstname " + name), (allTime.RowNumber, allTime.Exp, allTime.PlayerId));
		Assert.Equal(1, leaders.PlayerAllTimeRecord.RowNumber);

		// Picks the leaderboard track whose Id is the scene name of the race just driven, so the
		// only record shown is the 61.5-second lap.
		leaders.TrackList.SelectItem(Enumerable.Range(0, leaders.TrackList.Count).First(i => leaders.TrackList.GetItem(i).Id == Global.instance.activeRace.sceneName));
		leaders.ShowTrackRecords();
		EngineLoop.Step(300);
		LeaderRecordContext track = Only(leaders.TrackRecords);
		Assert.Equal((1, 61.5f), (track.RowNumber, track.Time));
		Assert.Equal((1, "Firstname " + name), (leaders.PlayerTrackRecord.RowNumber, leaders.PlayerTrackRecord.PlayerId));
	}

	[Fact]
	public void ATrackWhoseBundleFailedToDownloadIsDownloadedAgainAtTheNextStart()
	{
		// A desktop player downloads the track's bundle from the game server; no server answers the first time.
		Assert.True(GamePlayer.Boot(this.dataPath, true));
		// The working proxy address is kept so it can be restored for the second start.
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		// Port 1 on loopback is expected to have no listener, so the bundle request fails and,
		// after 20 frames, the track's scene must still not be loaded.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
		Global.instance.mode = RacingMode.QUICK_RACE;
		Global.MatchMaking.StartRaceImmediately("track_nascar");
		EngineLoop.Step(20);
		Assert.NotEqual("track_nascarScene", Application.loadedLevelName);

		// With the proxy restored the same start must download the bundle again and load the scene
		// within 100 frames, so the failed download may not be kept as finished.
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		Global.MatchMaking.StartRaceImmediately("track_nascar");
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "track_nascarScene", 100));
	}

	[Fact]
	public void AQuickRaceFinishedIsTheGhostOfTheNextQuickRaceOnThatTrack()
	{
		// Online, so the first race's lap goes to the server and is then offered as the ghost of
		// the second race.
		RaceTests.BootPastTutorial(this.dataPath, true);
		Global.UserProfile.SetActiveCar(Global.TutorialManager.tutorialCar);
		Global.UserProfile.cars.Add(Global.Server.CreateDefaultCar(Global.UserProfile.activeCar));
		// The quick race button, twice; the results screen's button goes back to the menu between.
		for (int race = 0; race < 2; race++)
		{
			Global.instance.mode = RacingMode.QUICK_RACE;
			Global.MatchMaking.StartRaceImmediately("track_nascar");
			WaypointAgent player = RaceTests.RaceScene("track_nascar");
			// The first race must find no Replay-tagged object and the second exactly one, the
			// ghost.
			Assert.Equal(race, GameObject.FindGameObjectsWithTag("Replay").Length);
			if (race == 0)
			{
				// 1 + 8 × TotalLaps waypoints: one to cross the start line, then eight for each
				// lap of the eight-waypoint route, five frames each so that every pass is
				// registered.
				RaceTests.Drive(player, 1 + 8 * Main.instance.raceController.TotalLaps, 5);
				EngineLoop.Step(10);
				// Going back to the menu ends the race scene before the loop starts the second
				// quick race.
				Global.LevelLoader.LoadMenu();
				EngineLoop.Step();
			}
		}

		GameObject ghost = GameObject.FindGameObjectWithTag("Replay");
		// The ghost's label carries the owner's full name, the name its lap was recorded under.
		Assert.Equal(Global.SocialNetwork.Owner.FullName, ghost.GetComponent<Widget3dSpawner>().widgetGameObj.GetComponent<UnityEngine.UI.Text>().text);
		// The ghost sets off from the grid place the first race began on, along its path.
		Assert.Equal(Main.instance.player.transform.position, ghost.transform.position);
		// After 20 frames the ghost must be moving faster than 1 unit per second and have no
		// rigidbody constraints, so it is driven along its path rather than held in place.
		EngineLoop.Step(20);
		Assert.True(ghost.GetComponent<Rigidbody>().velocity.magnitude > 1f);
		Assert.Equal(RigidbodyConstraints.None, ghost.GetComponent<Rigidbody>().constraints);
	}

	[Fact]
	public void AReplayWrittenAtALapsEndIsTheGhostOfTheNextRaceOnThatTrack()
	{
		Assert.True(GamePlayer.Boot(this.dataPath, true));
		Global.UserProfile.SetActiveCar(Global.TutorialManager.tutorialCar);
		Global.UserProfile.cars.Add(Global.Server.CreateDefaultCar(Global.UserProfile.activeCar));

		TrackManager first = ReplayRace();
		EngineLoop.Step(2);
		// No ghost before any lap has been driven on this track.
		Assert.Null(first.trackPlayer.Track);
		// Reaching the start, 100 frames and reaching the finish make one recorded lap, which
		// becomes tracks[0].
		first.playerCar.OnReachStart(first.playerCar);
		EngineLoop.Step(100);
		first.playerCar.OnReachFinish(first.playerCar);
		EngineLoop.Step(2);
		TrackData lap = first.tracks[0];
		// Reloading the current level ends the first race's scene before the second one is built.
		Application.LoadLevel(Global.instance.loadedLevelName);
		EngineLoop.Step();

		// The next race's lap starts before the server's reply comes, and its end shows that lap's time.
		TrackManager next = ReplayRace();
		next.playerCar.OnReachStart(next.playerCar);
		// Taken at once, before the frames that bring the server's ghost reply, so it is the lap
		// the player drives now and not the ghost.
		TrackData driven = next.trackRecorder.currentTrack;
		EngineLoop.Step(2);
		Assert.NotNull(next.trackPlayer.Track);
		// The ghost matches the first lap in user, total time and sample count, so it is that lap
		// as sent to the server and read back.
		Assert.Equal((lap.userId, lap.totalTimeMsec, lap.samples.Count), (next.trackPlayer.Track.userId, next.trackPlayer.Track.totalTimeMsec, next.trackPlayer.Track.samples.Count));
		EngineLoop.Step(50);
		next.playerCar.OnReachFinish(next.playerCar);
		// The label must begin with the lap time of the lap just driven, two decimals and a space,
		// not the ghost's time.
		Assert.StartsWith(driven.totalTime.ToString("f2") + " ", next.playerCar.GetComponent<Widget3dSpawner>().widgetGameObj.GetComponent<UnityEngine.UI.Text>().text);
	}
}
