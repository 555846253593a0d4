/*
 * Runs a race over a list of WaypointAgent cars and records lap results as RaceResult entries.
 * AddCar subscribes to each car's lap event. RunStartLight fixes the lap and car counts, clears
 * the global results and, once Global is initialised, starts the start light. The light's timer
 * calls OnReadyForStart, which with autoStart calls StartRace to unlock driving and start the
 * clock. During the race, Update ranks cars by distance to finish to get the player's place and
 * adjust bots, and OnCarPassedLap turns each lap into a lap time and ends the race for the local
 * player on the final lap.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using S;

public class RaceResult
{
	public string userId;
	public string name;
	public float time;
	public int viewId;
	public int lap;
	public float lapTime;

	public override string ToString()
	{
		return RacingUtils.FormatTime(time) + " " + name;
	}
}

public class RaceController : MonoBehaviour 
{
	public System.Action OnStartLightDone;
	public System.Action OnStartLightBegin;
	public System.Action OnRaceBegin;
	public System.Action OnRaceComplete;
	public System.Action OnPlayerLapFinish;
	public System.Action OnAnyRaceFinish;
	public System.Action OnLastLap;
	public System.Action<WaypointAgent, float> OnCarPassedLapDetailed;
	public WaypointAgent player;
	public StartLight startLight;
	public List<BotCarController> bots = new List<BotCarController>();
	private List<WaypointAgent> cars = new List<WaypointAgent>();
	private int totalLaps = 2;
	private ResultsScreen resultsScreen;
	public RouteSwitcher routeSwitcher;
	public float startDelay = 1;
	public bool autoStart = true;
	/// <summary>
	/// Fixed from cars.Count in RunStartLight and reduced only when a car that has not finished
	/// leaves.
	/// </summary>
	private int totalCars;
	private int playerIndex;
	private float raceBeginTime;
	/// <summary>
	/// Starts equal to the race start time and grows by each local-player lap, so GetLapTime is the
	/// time since that car's last lap. For example, a start at 10 followed by a 60-second lap makes
	/// it 70, and at time 85 GetLapTime returns 15.
	/// </summary>
	private float allLapsTime;
	private bool isInRace;
	private bool isReady;
	private bool isDriveLocked = true;
	public bool isStartScheduled = false;

	private void Start()
	{
		resultsScreen = Main.instance.resultsScreen;
		Global.DebugInput.Subscribe(KeyCode.Return,DebugFinish);
	}

	public int TotalLaps
	{
		get
		{ 
			return totalLaps;
		}
		set
		{
			totalLaps = value;
		}
	}


	public bool IsInRace
	{
		get
		{
			return isInRace;
		}
	}

	public bool IsDriveLocked
	{
		get
		{
			return isDriveLocked;
		}
	}

	public int PlayerPos
	{
		get
		{
			return playerIndex;
		}
	}

	public int TotalCars
	{
		get
		{
			return totalCars;
		}
	}
	
	public Waypoint StartWaypoint
	{
		get
		{
			return routeSwitcher.activeRoute.StartWaypoint;
		}
	}

	public List<WaypointAgent> Cars
	{
		get
		{
			return cars;
		}
	}

	public int PlayerLap
	{
		get
		{
			// Unity's bool conversion is false for a null or destroyed agent.
			if(player)
				return player.CurrentLap;
			return 0;
		}
	}
	
	public void AddCar(WaypointAgent car)
	{
		if (!cars.Contains(car))
		{
			cars.Add(car);	
			car.OnLapPassed += OnCarPassedLap;
			car.InitWaypoint(StartWaypoint);
		}
	}
	
	public void RemoveCar(WaypointAgent car)
	{
		if (cars.Contains(car))
		{
			// Cars that have finished stay in the total, so places keep counting them.
			if (car.CurrentLap < TotalLaps)
			{
				totalCars--;
			}
			cars.Remove(car);
			car.OnLapPassed -= OnCarPassedLap;
		}
	}

	private void OnCarPassedLap(WaypointAgent c)
	{
		// With 3 total laps this fires when the player completes lap 2 and starts the last one.
		if (c == player && c.CurrentLap == TotalLaps - 1)
		{
			OnLastLap.TryCall();
		}
		if (c.CurrentLap == TotalLaps)
		{
			OnAnyRaceFinish.TryCall();
		}
		int carViewId = PhotonView.Get(c).viewID;
		var lastCarResults = from x in Global.instance.lastResults where x.viewId == carViewId select x;
		var sortedCarResults = from x in lastCarResults orderby x.time descending select x;
		float timeSpent = 0;
		if (sortedCarResults.Count() > 0)
		{
			RaceResult maxTimeResult = sortedCarResults.ElementAt(0);
			timeSpent = maxTimeResult.time;
		}
		// The lap time is race time minus the largest time already stored in
		// Global.instance.lastResults for this PhotonView id. A race start at 100, a pass at 230
		// and a stored 65 give 65; with no entry, it is the whole race time.
		float lapTime = Time.time - raceBeginTime - timeSpent;
		OnCarPassedLapDetailed.TryCall(c, lapTime);
		RacingLog.Log("Car: " + c.name + " passed: "+ lapTime);
		CarModeSwitcher carModeSwitcher = c.GetComponent<CarModeSwitcher>();
		if (carModeSwitcher.mode == CarMode.PLAYER_PVP_MINE || carModeSwitcher.mode == CarMode.PLAYER_DRAG_MINE)
		{
			RacingLog.Log("Player lap: " + lapTime);
			allLapsTime += lapTime;
			RaceResult result = new RaceResult
			{
				userId = Global.SocialNetwork.Owner.uid,
				name = Global.SocialNetwork.Owner.FullName,
				time = Time.time - raceBeginTime,
				viewId = PhotonView.Get(c).viewID,
				lap = c.CurrentLap,
				lapTime = lapTime
			};

			Global.instance.globalPhotonConnector.CallRegisterFinish(result);
			OnPlayerLapFinish.TryCall();
			// On the final lap the local car stops taking input, loses its label spawner, and the
			// results screen is scheduled.
			if (c.CurrentLap == TotalLaps)
			{
				c.GetComponent<SyncronizeInput>().BlockInput();
				c.GetComponent<Widget3dSpawner>().enabled = false;
				Global.instance.isBackFromRace = true;
				resultsScreen.ShowDelayed();
				isInRace = false;
				OnRaceComplete.TryCall();
			}
		}
		else if (carModeSwitcher.mode == CarMode.BOT_MINE || carModeSwitcher.mode == CarMode.BOT_REMOTE)
		{
			Widget3dSpawner labelSpawner = c.GetComponent<Widget3dSpawner>();
			RacingLog.Log(labelSpawner.Text + " lap: " + lapTime);
			Global.instance.lastResults.Add(new RaceResult
			{
				userId = "bot",
				name = labelSpawner.Text,
				time = Time.time - raceBeginTime,
				viewId = PhotonView.Get(c).viewID,
				lap = c.CurrentLap,
				lapTime = lapTime,
			});
		}
		resultsScreen.UpdateView();
	}

	public void RunStartLight()
	{
		// Only one start is scheduled while isStartScheduled is set, and nothing happens without a
		// player object.
		if (Main.instance.player == null || isStartScheduled)
			return;
		SetTotalLaps();
		totalCars = cars.Count;
		Global.TutorialManager.OnRaceStarted();
		isStartScheduled = true;
		Global.instance.lastResults = new List<RaceResult>();
		Global.CallAfterInit(()=>DoRunStartLight());
		player = Main.instance.player.GetComponent<WaypointAgent>();
		OnStartLightBegin.TryCall();
		// Stays true only when every car is a PvP player, local or remote, including when there
		// are no cars.
		bool isAlonePVP = true;
		foreach (WaypointAgent car in cars)
		{
			CarMode mode = car.GetComponent<CarModeSwitcher>().mode;
			if(mode == CarMode.PLAYER_PVP_MINE || mode == CarMode.PLAYER_PVP_REMOTE )
			{
				continue;
			}
			isAlonePVP = false;
		}
		GameStatistics.RaceStarted(isAlonePVP);
	}

	private void DoRunStartLight()
	{
		startLight.OnTimer += OnReadyForStart;
		startLight.delay = startDelay;
		startLight.BeginCount();
		isDriveLocked = true;
	}

	void OnDestroy()
	{
		startLight.OnTimer -= OnReadyForStart;
		foreach (WaypointAgent car in cars)
		{
			car.OnLapPassed -= OnCarPassedLap;
		}
		Global.DebugInput.Unsubscribe(KeyCode.Return, DebugFinish);
	}
	
	void OnReadyForStart()
	{
		// The handler removes itself, so each scheduled start light triggers one start.
		startLight.OnTimer -= OnReadyForStart;
		isReady = true;
		OnStartLightDone.TryCall();
		if (autoStart)
		{
			StartRace();
		}
	}

	public bool IsReady
	{
		get
		{
			return isReady;
		}
	}

	public void StartRace()
	{
		isInRace = true;
		raceBeginTime = allLapsTime = Time.time;
		isDriveLocked = false;
		foreach (WaypointAgent agent in cars)
		{
			agent.rigidbody.constraints = RigidbodyConstraints.None;
		}
		Invoke("EnableCarsRestore", 2f);
		OnRaceBegin.TryCall();
		Global.GasModel.OnRaceStart();
		Main.instance.Player.GetComponent<CarDurabilityModel>().OnRaceStart();
		Global.MusicPlayer.enabled = true;
	}

	public float GetRaceTime()
	{
		return Time.time - raceBeginTime;
	}

	public float GetLapTime()
	{
		return Time.time - allLapsTime;
	}

	private void EnableCarsRestore()
	{
		foreach (WaypointAgent agent in cars)
		{
			agent.enableRestore = true;
		}
	}
	
	void Update () 
	{
		if (!isInRace)	return;
		playerIndex = 0;
		if (cars.Count == 0) return;
		// The ascending sort puts the car closest to the finish at index 0, and it reorders the
		// shared cars list itself.
		cars.Sort(delegate (WaypointAgent a, WaypointAgent b)
		          {
			return a.DistanceToFinish.CompareTo(b.DistanceToFinish);
		          });

		// With a remote player in the race, bot speed is not updated here.
		bool isRemotePlayerIn = cars.Any(car => car.GetComponent<CarModeSwitcher>().mode == CarMode.PLAYER_PVP_REMOTE);
		// Set once the local player is passed in rank order: for [botA, player, botB], botA gets
		// false and botB gets true.
		bool first = false;
		for(int i = 0; i < cars.Count; ++i) 
		{
			CarModeSwitcher modeSwitcher = cars[i].GetComponent<CarModeSwitcher>();
			if (modeSwitcher.mode == CarMode.PLAYER_PVP_MINE)
			{
				playerIndex = i;
				first = true;
			}
			else if(!isRemotePlayerIn && (modeSwitcher.mode == CarMode.BOT_MINE || modeSwitcher.mode == CarMode.BOT_REMOTE))
			{
				cars[i].GetComponent<BotCarController>().ChangeSpeedCoeff(first);
			}
		}
	}

	private void SetTotalLaps()
	{
		if (Global.TutorialManager.IsTutorialActive())
		{
			TotalLaps = Global.TutorialManager.totalLaps;
			RacingLog.Log("Total laps set to " + TotalLaps +" because of tutorial");
			return;
		}
		// Starts at SuperSport and keeps the smallest enum value among the cars; with no cars,
		// SuperSport is used.
		CarClass maxCarClass = CarClass.SuperSport;
		foreach (WaypointAgent agent in cars)
		{
			CarClass agentClass = agent.GetComponent<CarData>().CarClass;
			if (agentClass < maxCarClass)
			{
				maxCarClass = agentClass;
			}
		}
		int lapsByCarClass = GameSettings.instance.GetLapsByCarClass(maxCarClass);
		int lapsByScene = GameSettings.instance.GetLapsByScene(Global.instance.loadedLevelName);
		// Laps by class plus laps by scene, for example 1 + 2 = 3. A sum of zero or less falls
		// back to 2, and route-test mode then overrides the result with 30.
		TotalLaps = lapsByCarClass + lapsByScene;
		if (TotalLaps <= 0)
		{
			TotalLaps = 2;
			RacingLog.LogError("Total laps setted to 0, when lower class " + maxCarClass + ". Laps by class = " + lapsByCarClass + ". Laps by track = " + lapsByScene);
		}
		RacingLog.Log("Total laps set to " + TotalLaps + " because of car class " + maxCarClass);

		if (Global.instance.mode == RacingMode.ROUTE_TEST)
		{
			TotalLaps = 30;
		}
	}

	/// <summary>
	/// Bound to the Return key in Start. During a race it sets every car to the final lap and runs
	/// the lap handler for each, which finishes the race at once.
	/// </summary>
	private void DebugFinish()
	{
		if(!isInRace)
			return;

		for (int i = cars.Count - 1; i >= 0; i--)
		{
			cars[i].CurrentLap = totalLaps;
			OnCarPassedLap(cars[i]);
		}
	}
}
