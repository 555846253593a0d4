using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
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
		Global.MatchMaking.onRaceStart += () => raceStarted = true;
		Global.instance.mode = RacingMode.DAILY_RACE;
		Global.MatchMaking.StartRaceImmediately("track_nascar");
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "track_nascarScene", 100));
		Assert.True(raceStarted);
		Assert.True(PhotonNetwork.offlineMode && PhotonNetwork.inRoom);
		Assert.Equal(2, Global.instance.activeRace.id);

		// The Global object's PhotonView carries the lap result to every player, this one too.
		Global.instance.globalPhotonConnector.CallRegisterFinish(new RaceResult { userId = "me", name = "Me", time = 61.5f, viewId = 1001, lap = 1, lapTime = 61.5f });
		RaceResult registered = Assert.Single(Global.instance.lastResults);
		Assert.Equal(("me", 61.5f, 1001, 1), (registered.userId, registered.time, registered.viewId, registered.lap));
	}

	[Fact]
	public void ANetworkGameOffersTheAvailableTracksAndTheVotesStartTheRace()
	{
		BootPhone(this.dataPath);
		MatchMaking matchMaking = Global.MatchMaking;
		List<string> said = new List<string>();
		matchMaking.onConnectionFailed += code => said.Add("failed " + code);
		matchMaking.onTrackListReady += () => said.Add("tracks " + string.Join(",", matchMaking.raceStates.Select(x => x.raceId)));

		// Without a server only an offline room can be had.
		PhotonNetwork.offlineMode = false;
		matchMaking.ReconnectToGame();
		PhotonNetwork.offlineMode = true;
		matchMaking.ReconnectToGame();
		Assert.Equal(new[] { "failed PHOTON_CONNECTION", "tracks 1,2" }, said);
		Assert.Equal(1, matchMaking.PlayerCount);

		// The drag track is not available, so it gets no vote; every player voting starts the race.
		matchMaking.SelectRace(3);
		Assert.Equal("menu_01", Application.loadedLevelName);
		matchMaking.SelectRace(2);
		Assert.Equal(new[] { 0, 1 }, matchMaking.raceStates.Select(x => x.voters.Count));
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "track_nascarScene", 100));

		matchMaking.CancelGame();
		Assert.Empty(matchMaking.raceStates);
	}

	// A race scene's Main with its RaceController.
	internal static Main RaceMain()
	{
		GameObject mainObject = new GameObject("Main");
		mainObject.SetActive(false);
		Main main = mainObject.AddComponent<Main>();
		main.tutorialPanel = new GameObject("TutorialPanel");
		main.mobileTutorialPanel = new GameObject("MobileTutorialPanel");
		main.raceController = mainObject.AddComponent<RaceController>();
		main.raceController.startLight = mainObject.AddComponent<StartLight>();
		main.raceController.startLight.lights = new List<GameObject>();
		mainObject.SetActive(true);
		return main;
	}

	// A race scene as far as the pickups read it: Main with its RaceController, spawn points, and
	// the PickupsManager that the master spawns with the given kinds of items.
	static PickupsManager PickupScene(int points, params PickupDesc[] descriptors)
	{
		PhotonNetwork.offlineMode = true;
		RaceMain();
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
		manager.descriptors = descriptors.ToList();
		managerObject.SetActive(true);
		return manager;
	}

	static PickupDesc Kind(PICKUP_TYPE type, PickupItem item)
	{
		item.tag = "Pickup";
		return new PickupDesc { type = type, itemPrefab = item.gameObject, probability = 1f };
	}

	static GameObject[] Spawned()
	{
		return GameObject.FindGameObjectsWithTag("Pickup").Where(x => x.name.EndsWith("(Clone)")).ToArray();
	}

	[Fact]
	public void ACarDrivingThroughAMoneyPickupCollectsItsMoneyOnce()
	{
		Assert.True(GamePlayer.Boot(this.dataPath));
		MoneyPickup money = new GameObject("Money").AddComponent<MoneyPickup>();
		money.moneyToAdd = 150f;
		PickupScene(1, Kind(PICKUP_TYPE.MONEY_MED, money));
		Main.instance.raceController.OnRaceBegin();
		GameObject item = Assert.Single(Spawned());

		GameObject car = new GameObject("Car");
		car.AddComponent<CarModeSwitcher>();
		Collider body = car.AddComponent<BoxCollider>();
		CarPickupProcess pickups = car.AddComponent<CarPickupProcess>();
		item.SendMessage("OnTriggerEnter", body);
		item.SendMessage("OnTriggerEnter", body);
		Assert.Equal(150, pickups.GetCollectedMoney());
		EngineLoop.Step();
		Assert.Empty(Spawned());
		Assert.True(GameObject.FindGameObjectWithTag("ItemSpawnPoint").GetComponent<PickupSpawnPoint>().IsFree());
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

		Assert.True(points[0].TrySpawnItem(0.9f));
		Assert.False(points[0].TrySpawnItem(0.1f));
		// A money item of 150 takes the money weight down to zero, so no chance falls on it now.
		Assert.Equal(0f, manager.GetProportionValueByID(PICKUP_TYPE.MONEY_MED).Proportion);
		Assert.True(points[1].TrySpawnItem(0.9f));
		Assert.Equal(new[] { "Money(Clone)", "Nitro(Clone)" }, Spawned().Select(x => x.name).OrderBy(x => x));
		Assert.Equal(new[] { 1, 1 }, points.Select(x => x.GetSpawnCount()));
	}

	[Fact]
	public void ServerTimeFollowsTheServerClockAndAMovedDeviceClockIsADesync()
	{
		ServerSyncedTime serverTime = new GameObject("Server").AddComponent<ServerSyncedTime>();
		List<string> desyncs = new List<string>();
		serverTime.OnTimeDesync += desyncs.Add;
		long hourAhead = TimeUtils.ConvertToUnixTimestamp(DateTime.UtcNow) + 3600;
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
