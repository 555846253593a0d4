/*
 * Persistent singleton component that holds the game's shared services and settings and exposes
 * them through static accessors. Awake keeps the first instance, marks it persistent and collects
 * the sibling components. Outside the main menu, Awake also switches Photon to offline mode with a
 * local room, and later copies of the object are destroyed. Start then picks the social network,
 * server and payment components from platform and flags, puts them in the InitManager's init
 * sequence and calls Init. Every static accessor reads Global.instance, so it can be used only
 * after Awake of the first instance has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Global : MonoBehaviour
{
	private static string StaticServerUrlWithoutProtocol
	{
		get
		{
			if (Global.IsTestPlayer)
			{
				return "racing-server.example/racing/";
			}
			return "racing-server.example/racing/";
		}
	}

	public static string StaticServerUrl
	{
		get
		{
			return Global.WWWProtocol + Global.StaticServerUrlWithoutProtocol;
		}
	}

	private static string DynamicServerUrlWithoutProtocol
	{
		get
		{
			// IsTestPlayer returns false, so this branch is not taken as shown and the remote path
			// is used.
			if (Global.IsTestPlayer)
			{
				return "localhost:8080/";
			}
			return "racing-server.example/tomcat/racing_mobile/";
		}
	}

	public static string WWWProtocol
	{
		get
		{
			if (Application.absoluteURL.Contains("https"))
			{
				return "https://";
			}
			return "http://";
		}
	}

	public string dynamicServerUrl
	{
		get
		{
			return Global.WWWProtocol + Global.DynamicServerUrlWithoutProtocol;
		}
	}

	public bool IsMobile
	{
		get;
		private set;
	}

	public RacingMode mode
	{
		get
		{
			return this._mode;
		}
		set
		{
			// Listeners on OnChangeRacingMode fire only on a real change; assigning the current
			// mode again does nothing.
			if (this._mode != value)
			{
				this._mode = value;
				ActionsUtil.TryCall(this.OnChangeRacingMode);
			}
		}
	}

	public bool IsEnableAssetCaching
	{
		get
		{
			return this.isEnableAssetCaching;
		}
	}

	public RaceData activeRace
	{
		get
		{
			if (this._activeRace == null)
			{
				// The main menu scene borrows the track_sandy race data, and any other scene looks
				// up data whose sceneName equals the loaded scene. This reads
				// Application.loadedLevelName directly, not the overridable loadedLevelName below.
				string curScene = (!(Application.loadedLevelName == "menu_01")) ? Application.loadedLevelName : "track_sandy";
				this._activeRace = GameSettings.instance.RaceData.FirstOrDefault((RaceData x) => x.sceneName == curScene);
				// When nothing matches, an error is logged and an empty RaceData is cached, so
				// later reads return that object without searching again; assigning activeRace
				// replaces the cache.
				if (this._activeRace == null)
				{
					RacingLog.LogError("Can't find race data for " + Application.loadedLevelName);
					this.activeRace = new RaceData();
				}
			}
			return this._activeRace;
		}
		set
		{
			this._activeRace = value;
		}
	}

	private void Awake()
	{
		// _instance must be set before the IsMainMenuActive check below, because that property
		// reads Global.instance.
		if (Global._instance == null)
		{
			this.IsMobile = true;
			// -1 equals SleepTimeout.NeverSleep, which keeps the screen from dimming.
			Screen.sleepTimeout = -1;
			Global._instance = this;
			base.gameObject.AddComponent<PersistentObject>();
			// The server found here is replaced in Start by whichever server component that branch
			// adds.
			this.server = base.GetComponent<Server>();
			this.initManager = base.GetComponent<InitManager>();
			this.levelLoader = base.GetComponent<LevelLoader>();
			this.slotsManager = base.GetComponent<SlotsManager>();
			// In any scene other than the menu, debugRacingMode is applied and Photon goes
			// offline, and "OfflineRoom" is created only when no room is joined yet.
			if (!Global.IsMainMenuActive)
			{
				this.mode = this.debugRacingMode;
				PhotonNetwork.offlineMode = true;
				if (!PhotonNetwork.inRoom)
				{
					PhotonNetwork.CreateRoom("OfflineRoom");
				}
			}
		}
		else
		{
			// The duplicate is renamed, and its PhotonView IDs are renumbered from 9999 upward
			// (e.g. its third view gets 10001) before Destroy removes it at the end of the frame.
			base.gameObject.name = "GlobalDuplicate";
			PhotonView[] components = base.GetComponents<PhotonView>();
			for (int i = 0; i < components.Length; i++)
			{
				components[i].viewID = 9999 + i;
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		// Branch order decides the setup: web player, then mobile, then server debug, then the
		// local editor setup. forceLocalWorking blocks the first two. Because Awake sets IsMobile
		// to true on the kept instance, the last two are reached there only when forceLocalWorking
		// is set.
		if (Application.isWebPlayer && !this.forceLocalWorking)
		{
			this.vkRequests = base.gameObject.AddComponent<VKRequests>();
			VKCommunicator vkcommunicator = base.gameObject.AddComponent<VKCommunicator>();
			this.socialNetwork = base.gameObject.AddComponent<SocialNetworkVK>();
			this.server = base.gameObject.AddComponent<ServerOnline>();
			this.paymentSystem = base.gameObject.AddComponent<VkPayment>();
			// The communicator is listed ahead of the social network and server, in the order
			// handed to InitManager.
			this.initManager.initSequence = new List<MonoBehaviour>(new MonoBehaviour[]
			{
				vkcommunicator,
				this.socialNetwork,
				this.server
			});
		}
		else if (this.IsMobile && !this.forceLocalWorking)
		{
			this.socialNetwork = base.gameObject.AddComponent<SocialNetworkAndroid>();
			this.server = base.gameObject.AddComponent<ServerOnline>();
			this.paymentSystem = base.gameObject.AddComponent<UnibillPayment>();
			this.initManager.initSequence = new List<MonoBehaviour>(new MonoBehaviour[]
			{
				this.socialNetwork,
				this.server
			});
		}
		else if (this.isServerDebug)
		{
			this.socialNetwork = base.gameObject.AddComponent<SocialNetworkVKDebug>();
			this.server = base.gameObject.AddComponent<ServerOnline>();
			this.paymentSystem = base.gameObject.AddComponent<BasePaymentSystem>();
			this.initManager.initSequence = new List<MonoBehaviour>(new MonoBehaviour[]
			{
				this.socialNetwork,
				this.server
			});
		}
		else
		{
			this.socialNetwork = base.gameObject.AddComponent<SocialNetworkEditor>();
			this.server = base.gameObject.AddComponent<ServerLocal>();
			this.paymentSystem = base.gameObject.AddComponent<BasePaymentSystem>();
			this.initManager.initSequence = new List<MonoBehaviour>(new MonoBehaviour[]
			{
				this.socialNetwork,
				this.server
			});
		}
		// Init runs after every branch has replaced initSequence, so it sees the components chosen
		// above.
		this.initManager.Init();
	}

	public static Global instance
	{
		get
		{
			return Global._instance;
		}
	}

	public static Server Server
	{
		get
		{
			return Global.instance.server;
		}
	}

	public static S.UserProfile UserProfile
	{
		get
		{
			return Global.instance.server.UserProfile;
		}
	}

	public static SocialNetwork SocialNetwork
	{
		get
		{
			return Global.instance.socialNetwork;
		}
	}

	public static void CallAfterInit(Action callback)
	{
		Global.instance.initManager.CallAfterInit(callback);
	}

	public static LevelLoader LevelLoader
	{
		get
		{
			return Global.instance.levelLoader;
		}
	}

	public static AssetBundleManager AssetBundleManager
	{
		get
		{
			return Global.instance.assetBundleManager;
		}
	}

	public static MoneySystem MoneySystem
	{
		get
		{
			return Global.instance.moneySystem;
		}
	}

	public static MusicPlayer MusicPlayer
	{
		get
		{
			return Global.instance.musicPlayer;
		}
	}

	public static MatchMaking MatchMaking
	{
		get
		{
			return Global.instance.matchMaking;
		}
	}

	/// <summary>
	/// True on Android and iPhone players, whatever IsMobile or forceLocalWorking say.
	/// </summary>
	public static bool IsEmbedResources
	{
		get
		{
			return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		}
	}

	public static SlotsManager SlotsManager
	{
		get
		{
			return Global.instance.slotsManager;
		}
	}

	public static DeliveryDataManager DeliveryManager
	{
		get
		{
			return Global.instance.deliveryManager;
		}
	}

	public static ConsumableDataManager ConsumableManager
	{
		get
		{
			return Global.instance.consumableManager;
		}
	}

	public static RacingTutorial TutorialManager
	{
		get
		{
			return Global.instance.tutorialMng;
		}
	}

	public static CarParametersStorage CarParametersStorage
	{
		get
		{
			return Global.instance.carParametersStorage;
		}
	}

	public static ExpModel ExpModel
	{
		get
		{
			return Global.instance.expModel;
		}
	}

	public static GasModel GasModel
	{
		get
		{
			return Global.instance.gasModel;
		}
	}

	public static SeasonsModel SeasonsModel
	{
		get
		{
			return Global.instance.seasonsModel;
		}
	}

	public static DebugInputDispatcher DebugInput
	{
		get
		{
			return Global.instance.dbgInputDispatcher;
		}
	}

	/// <summary>
	/// This reads the overridable loadedLevelName, so code can mark the menu as active or inactive
	/// without a scene change.
	/// </summary>
	public static bool IsMainMenuActive
	{
		get
		{
			return Global.instance.loadedLevelName == "menu_01";
		}
	}

	public static AdsController AdsController
	{
		get
		{
			return Global.instance.adsController;
		}
	}

	public string loadedLevelName
	{
		get
		{
			// An empty override falls back to the scene Unity reports, and setting string.Empty
			// restores that; setting null makes the getter return null.
			if (this._loadedLevelName == string.Empty)
			{
				return Application.loadedLevelName;
			}
			return this._loadedLevelName;
		}
		set
		{
			this._loadedLevelName = value;
		}
	}

	public static bool IsTestPlayer
	{
		get
		{
			return false;
		}
	}

	private void Update()
	{
		// The static event is raised once per frame by this component's Update and is shared by
		// every subscriber to Global.OnUpdate.
		ActionsUtil.TryCall(Global.OnUpdate);
	}

	public string logFilesPath = "Logs/";

	public int buildVersion = 1;

	public int userProfileDataVersion = 1;

	/// <summary>
	/// With forceLocalWorking and isServerDebug both true by default, Start adds
	/// SocialNetworkVKDebug, ServerOnline and BasePaymentSystem unless the Inspector changes them.
	/// </summary>
	public bool forceLocalWorking = true;

	public bool isServerDebug = true;

	/// <summary>
	/// NonSerialized keeps this out of scene data, so each run starts with true; other code reads
	/// it through IsEnableAssetCaching.
	/// </summary>
	[NonSerialized]
	[HideInInspector]
	public bool isEnableAssetCaching = true;

	public bool isTutorialEnabled = true;

	public int DailyBonusPeriodHrs = 12;

	public int DailyBonusFackupHrs = 48;

	public bool isPacksDebug;

	public bool isDecalDebug;

	public bool isAssetBundleDebug;

	public bool isAssetLoaderDebug;

	public bool isPacksDebuggerEnabled;

	public bool isLoadTestCar;

	public bool isBackButtonDebug;

	public bool isScreenStackDebug;

	public bool isElementsInstallDebug;

	public bool isCarDataPartsDebug;

	public bool isSlotDebugEnabled;

	public bool isCameraShakeDebug;

	public bool isSaveLoggingEnabled;

	public bool isRepairingDebug;

	public bool isShopDebugEnabled;

	public bool isDebugInputEnabled;

	public List<CarParams> maxCarValue;

	public static Action OnUpdate;

	public MusicPlayer musicPlayer;

	private static Global _instance;

	private Server server;

	private InitManager initManager;

	private LevelLoader levelLoader;

	private SlotsManager slotsManager;

	public SocialNetwork socialNetwork;

	public BasePaymentSystem paymentSystem;

	public AssetBundleManager assetBundleManager;

	public DeliveryDataManager deliveryManager;

	public ConsumableDataManager consumableManager;

	public RacingTutorial tutorialMng;

	public PlayerVisitRegister plrVisitRegister;

	public CarParametersStorage carParametersStorage;

	public SeasonsModel seasonsModel;

	public VKRequests vkRequests;

	public CampaignData campaignData;

	public AdsController adsController;

	/// <summary>
	/// Stays NETWORK until Awake copies debugRacingMode in a non-menu scene or code assigns mode.
	/// </summary>
	private RacingMode _mode = RacingMode.NETWORK;

	public Action OnChangeRacingMode;

	[NonSerialized]
	[HideInInspector]
	public float networkInterpolationTime = 0.3f;

	private RaceData _activeRace;

	public MatchMaking matchmaking;

	public List<RaceResult> lastResults = new List<RaceResult>();

	public GasModel gasModel;

	public ExpModel expModel;

	public MoneySystem moneySystem;

	private RacingMode debugRacingMode = RacingMode.NETWORK;

	public QualitySettingsManager qualitySettingsManager;

	public NetworkTimerSynced networkTimeSynced;

	public DebugInputDispatcher dbgInputDispatcher;

	public GlobalPhotonConnector globalPhotonConnector;

	public MatchMaking matchMaking;

	private string _loadedLevelName = string.Empty;

	public bool isBackFromRace;
}
