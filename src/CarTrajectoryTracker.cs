/*
 * Samples this car's position every half second while driving is unlocked and its waypoint agent
 * has started. On each of this car's laps that ties or beats the best known time, it hands the
 * samples to CarTrajectorySaver. Start loads the car class and the stored best time and subscribes
 * to the race controller's detailed lap event, and OnDestroy removes that subscription. The sample
 * list is cleared after every lap of this car, so each save holds one lap.
 */
using UnityEngine;
using System.Collections.Generic;
using S;

public class CarTrajectoryTracker : MonoBehaviour 
{
	private CarClass carClass;
	private CarTrajectorySaver saver;
	private WaypointAgent agent;
	private List<Vector3> positions = new List<Vector3>();
	private float bestTime = float.MaxValue;
	private float timer = 2;
	private float guiTimer;

	void Start()
	{
		carClass = GetComponent<CarData>().CarClass;
		Main.instance.raceController.OnCarPassedLapDetailed += OnCarPassedLap;
		saver = new CarTrajectorySaver();
		bestTime = saver.GetBestTime(carClass);
		agent = GetComponent<WaypointAgent>();
	}

	void OnDestroy()
	{
		Main.instance.raceController.OnCarPassedLapDetailed -= OnCarPassedLap;
	}

	public Vector3[] Trackers
	{
		get
		{
			return positions.ToArray();
		}
	}

	private void OnCarPassedLap(WaypointAgent agent, float time)
	{
		if (GetComponent<WaypointAgent>() == agent)
		{
			// An equal time passes this check, but the saver keeps its file unless the time is
			// strictly lower.
			if (time <= bestTime)
			{
				RacingLog.Log("Better lap!");
				bestTime = time;
				DumpRoute();
				guiTimer = 15;
			}
			timer = .5f;
			positions.Clear();
		}
	}

	private void DumpRoute()
	{
		saver.SaveData(carClass, bestTime, Trackers);
	}

	public void ClearData()
	{
		saver.ClearData();
	}
	 
	void Update()
	{
		if(Main.instance.raceController.IsDriveLocked || !agent.IsStarted)
			return;

		timer -= Time.deltaTime;
		if(timer <= 0)
		{
			timer = .5f;
			positions.Add(transform.position);
		}
	}

	void OnGUI()
	{
		string addString = string.Empty;
		if (guiTimer >= 0)
		{
			addString = "Data saved. Time: " + bestTime;
			guiTimer -= Time.deltaTime;
			GUI.color = Color.green;
		}
		else
		{
			GUI.color = Color.red;
		}
		GUILayout.BeginArea(new Rect(Screen.width / 4, 10, Screen.width / 2, 100));
		GUILayout.TextArea("Recording route...  " + addString);
		GUI.color = Color.white;
		GUILayout.EndArea();
	}
}
