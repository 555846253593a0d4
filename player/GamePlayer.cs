// The start: plays the Unity player's part. It builds the first scene's Global object, runs frames and
// hands each typed line to the game's DebugConsole ("key NAME..." presses those keys in one frame).
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class GamePlayer
{
	/// <summary>
	/// Creates the Global object as the first scene holds it: its components with their inspector values.
	/// </summary>
	public static Global CreateGlobal(string dataPath)
	{
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = Path.GetFullPath(dataPath);
		Application.LoadLevel("menu_01");
		// The player loads the first scene before its objects wake; the stand-in finishes a load at the frame's end.
		EngineLoop.Step();

		GameObject go = new GameObject("Global");
		// Inactive while the components are added, so that each Awake finds the others as in a scene.
		go.SetActive(false);
		Global global = go.AddComponent<Global>();
		go.AddComponent<Server>();
		go.AddComponent<InitManager>();
		go.AddComponent<LevelLoader>();
		go.AddComponent<SlotsManager>();
		global.isServerDebug = false;
		global.assetBundleManager = go.AddComponent<AssetBundleManager>();
		go.GetComponent<LevelLoader>().assetBundleManager = global.assetBundleManager;
		global.moneySystem = go.AddComponent<MoneySystem>();
		go.AddComponent<AudioSource>();
		global.musicPlayer = go.AddComponent<MusicPlayer>();
		global.musicPlayer.menuMusic = new MusicData[] { new MusicData { filename = "menu.ogg" } };
		global.musicPlayer.songs = new MusicData[] { new MusicData { filename = "race.ogg" } };
		global.matchMaking = go.AddComponent<MatchMaking>();
		global.deliveryManager = go.AddComponent<DeliveryDataManager>();
		global.consumableManager = go.AddComponent<ConsumableDataManager>();
		global.tutorialMng = go.AddComponent<RacingTutorial>();
		global.tutorialMng.tutorialCar = S.CarModel.MERCEDES_S65_AMG_COUPE;
		global.tutorialMng.tutorialCarTuning = new S.TuningCat[] { S.TuningCat.engine, S.TuningCat.turbo, S.TuningCat.RIM_DEFAULT, S.TuningCat.TIRE_DEFAULT, S.TuningCat.SPOILER_DEFAULT, S.TuningCat.COLOR_DARK_GREY };
		global.tutorialMng.firstUpgrade = S.TuningCat.engine;
		global.tutorialMng.tutorialCarMessages = new string[] { "UI_TUTORIAL_FIRST_GREETING_INFO_1", "UI_TUTORIAL_FIRST_GREETING_INFO_2" };
		global.tutorialMng.firstRaceDoneMessages = new string[] { "UI_TUTORIAL_FIRST_RACE_COMPLETE_INFO_1" };
		global.tutorialMng.carShopMessages = new string[] { "UI_TUTORIAL_CAR_SHOP_INFO_1" };
		global.tutorialMng.firstCarMessages = new string[] { "UI_TUTORIAL_CAR_FIRST_INFO_1" };
		global.tutorialMng.consumableMessages = new string[] { "UI_TUTORIAL_CONSUMABLE_INFO_1" };
		global.tutorialMng.secondRaceStartMessages = new string[] { "UI_TUTORIAL_SECOND_RACE_INFO_1" };
		global.tutorialMng.upgradeShopMessages = new string[] { "UI_TUTORIAL_UPGRADE_INFO_1", "UI_TUTORIAL_UPGRADE_INFO_2" };
		global.tutorialMng.tutorialCompleteMessages = new string[] { "UI_TUTORIAL_COMPLETE_INFO_1" };
		global.tutorialMng.gasTutorialMessages = new string[] { "UI_TUTORIAL_REFILL_GAS_INFO_1" };
		global.tutorialMng.carClassUnlockTutorialMessages = new string[] { "UI_TUTORIAL_CAR_CLASS_UNLOCK_INFO_1" };
		global.carParametersStorage = go.AddComponent<CarParametersStorage>();
		global.seasonsModel = go.AddComponent<SeasonsModel>();
		global.gasModel = go.AddComponent<GasModel>();
		global.expModel = go.AddComponent<ExpModel>();
		global.qualitySettingsManager = go.AddComponent<QualitySettingsManager>();
		global.dbgInputDispatcher = go.AddComponent<DebugInputDispatcher>();
		global.adsController = go.AddComponent<AdsController>();
		typeof(AdsController).GetField("_levelLoader", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(global.adsController, go.GetComponent<LevelLoader>());
		global.plrVisitRegister = go.AddComponent<PlayerVisitRegister>();
		go.AddComponent<PhotonView>();
		global.globalPhotonConnector = go.AddComponent<GlobalPhotonConnector>();
		go.SetActive(true);
		return global;
	}

	/// <summary>
	/// Starts the game and runs frames until its init is done (typed commands are registered during init).
	/// Online keeps the first scene's isServerDebug on: SocialNetworkVKDebug and ServerOnline, reached through http_proxy.
	/// </summary>
	public static bool Boot(string dataPath, bool online = false)
	{
		CreateGlobal(dataPath).isServerDebug = online;
		bool initDone = false;
		Global.CallAfterInit(() => initDone = true);
		EngineLoop.RunUntil(() => initDone, 1000);
		// A refused start (e.g. the server refuses the signature) never finishes init and loads no profile.
		Console.WriteLine(initDone ? "Profile: level " + Global.UserProfile.player.Level + ", exp " + Global.UserProfile.player.Exp : "Boot failed: the game's init did not finish");
		return initDone;
	}

	public static void Main(string[] args)
	{
		if (!Boot(args.Length > 0 ? args[0] : "gamedata", Array.IndexOf(args, "online") > 0))
		{
			Environment.ExitCode = 1;
			return;
		}
		string line = null;
		bool endOfInput = false;
		Thread reader = null;
		while (!endOfInput)
		{
			if (reader == null)
			{
				reader = new Thread(() => { line = Console.ReadLine(); endOfInput = line == null; });
				reader.Start();
			}
			if (reader.Join(0))
			{
				reader = null;
				if (line != null)
				{
					RunLine(line.Trim());
				}
			}
			EngineLoop.Step();
			Thread.Sleep((int)(Time.deltaTime * 1000));
		}
		// Lets pending work finish (a save waits 3 s of game time), then stops as the player would.
		EngineLoop.Step(300);
	}

	static void RunLine(string line)
	{
		// As the Unity player does with a script's exception, a line that fails is logged and the program goes on.
		try
		{
			if (line.StartsWith("key "))
			{
				string[] names = line.Substring(4).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (KeyCode key in Array.ConvertAll(names, name => (KeyCode)Enum.Parse(typeof(KeyCode), name, true)))
				{
					Input.PressKey(key);
				}
			}
			else if (line.Length > 0)
			{
				DebugConsole.Execute(line);
			}
		}
		catch (Exception e)
		{
			Debug.LogError(line + ": " + e.Message);
		}
	}
}
