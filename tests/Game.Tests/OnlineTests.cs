using System;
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
	readonly GameServer server;

	public OnlineTests()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		string key = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
		Environment.SetEnvironmentVariable("GAME_SIGNATURE_KEY", key);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		this.server = new GameServer(port, key);
		this.server.Start();
	}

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
		DebugConsole.Execute("set_exp 500");
		DebugConsole.Execute("save");
		EngineLoop.Step(200);

		EngineLoop.Reset();
		Assert.True(GamePlayer.Boot(this.dataPath, true));
		Assert.Equal(500, (int)Global.UserProfile.player.Exp);
		Assert.False(File.Exists(Path.Combine(this.dataPath, "gamedata7.bin")));
	}

	static LeaderRecordContext Only(EZData.Collection<LeaderRecordContext> rows)
	{
		Assert.Equal(1, rows.Count);
		return rows.GetItem(0);
	}

	[Fact]
	public void AfterARacesResultsAreSentEachLeaderboardPageShowsThePlayersRowAndRank()
	{
		Assert.True(GamePlayer.Boot(this.dataPath, true));
		Global.UserProfile.SetActiveCar(Global.TutorialManager.tutorialCar);
		Global.UserProfile.cars.Add(Global.Server.CreateDefaultCar(Global.UserProfile.activeCar));
		int expBefore = Global.UserProfile.player.Exp;

		// The race scene: Main with its RaceController, the player's car and the results processor.
		GameObject scene = new GameObject("Main");
		scene.SetActive(false);
		Main main = scene.AddComponent<Main>();
		main.tutorialPanel = new GameObject("TutorialPanel");
		main.mobileTutorialPanel = new GameObject("MobileTutorialPanel");
		main.raceController = scene.AddComponent<RaceController>();
		scene.AddComponent<RaceResultsProcessor>();
		GameObject car = new GameObject("car");
		car.AddComponent<PhotonView>().viewID = 1001;
		car.AddComponent<CarData>().Car = Global.Server.GetActiveCar();
		scene.SetActive(true);
		Global.instance.mode = RacingMode.QUICK_RACE;
		EngineLoop.Step();
		Global.instance.globalPhotonConnector.CallRegisterFinish(new RaceResult { userId = Global.SocialNetwork.Owner.uid, name = Global.SocialNetwork.Owner.FullName, time = 61.5f, viewId = 1001, lap = 1, lapTime = 61.5f });
		main.raceController.OnRaceComplete();
		EngineLoop.Step(200);

		// The menu's leaderboard window.
		GameObject menu = new GameObject("MainMenu");
		menu.SetActive(false);
		menu.AddComponent<MainMenuViewModel>().View = menu.AddComponent<NguiRootContext>();
		menu.AddComponent<LeaderModel>();
		menu.SetActive(true);
		EngineLoop.Step(2);
		LeaderContext leaders = MainMenuViewModel.instance.Context.Leaders;
		string name = Global.SocialNetwork.Owner.uid + "_ln";

		leaders.ShowCurrentSeason();
		EngineLoop.Step(300);
		LeaderRecordContext season = Only(leaders.CurrentSeasonRecords);
		Assert.Equal((1, (int)Global.UserProfile.player.Exp - expBefore), (season.RowNumber, season.Exp));
		Assert.Equal((1, "Firstname " + name), (leaders.PlayerSeasonRecord.RowNumber, leaders.PlayerSeasonRecord.PlayerId));

		leaders.ShowAllTime();
		EngineLoop.Step(300);
		LeaderRecordContext allTime = Only(leaders.AllTimeRecords);
		Assert.Equal((1, (int)Global.UserProfile.player.Exp, "Firstname " + name), (allTime.RowNumber, allTime.Exp, allTime.PlayerId));
		Assert.Equal(1, leaders.PlayerAllTimeRecord.RowNumber);

		leaders.TrackList.SelectItem(Enumerable.Range(0, leaders.TrackList.Count).First(i => leaders.TrackList.GetItem(i).Id == Global.instance.activeRace.sceneName));
		leaders.ShowTrackRecords();
		EngineLoop.Step(300);
		LeaderRecordContext track = Only(leaders.TrackRecords);
		Assert.Equal((1, 61.5f), (track.RowNumber, track.Time));
		Assert.Equal((1, "Firstname " + name), (leaders.PlayerTrackRecord.RowNumber, leaders.PlayerTrackRecord.PlayerId));
	}
}
