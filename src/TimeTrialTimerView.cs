/*
 * Writes the lap time or total time, with two decimals, into the label of the widget the spawner
 * creates. After the waypoint agent reaches the finish, updates pause for freezeTime seconds. The
 * component enables itself when a widget appears and disables itself when the widget is destroyed.
 */
using System;
using UnityEngine;

public class TimeTrialTimerView : MonoBehaviour
{
	public bool showTotalTime = false;
	public BaseTimer timer;
	public Widget3dSpawner widgetSpawner;
	public WaypointAgent waypointAgent;
	private UILabel label;
	private bool frozen = false;
	private float unfreezeTimestamp;
	public float freezeTime = 3.0f;
			
	// Use this for initialization
	void Start ()
	{
		widgetSpawner.OnWidgetSpawned += ShowTimer;
		widgetSpawner.OnWidgetDestroyed += HideTimer;
		waypointAgent.OnReachFinish += FreezeTimer;
		// Picks up a widget that was spawned before these handlers were added.
		ShowTimer();		
	}
	
	void OnDestroy()
	{
		widgetSpawner.OnWidgetSpawned -= ShowTimer;
		widgetSpawner.OnWidgetDestroyed -= HideTimer;
		waypointAgent.OnReachFinish -= FreezeTimer;
	}
	
	void FreezeTimer(WaypointAgent car)
	{
		frozen = true;
		// For example, finishing at time 60 with freezeTime 3 keeps the shown time until just
		// after 63.
		unfreezeTimestamp = Time.time + freezeTime;
	}
	
	private void ShowTimer()
	{
		if (widgetSpawner.widgetGameObj != null)
		{
			label = widgetSpawner.widgetGameObj.GetComponent<UILabel>();
			enabled = true;		
		}
	}
	
	private void HideTimer()
	{
		label = null;
		enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!frozen)
		{
			if (label != null)
			{
				if (showTotalTime)
				{
					label.text = timer.TotalTime.ToString("f2");
				}
				else
				{
					label.text = timer.CurrentLapTime.ToString("f2");
				}
			}
		} 
		else if(unfreezeTimestamp < Time.time)
		{
			frozen = false;
		}
	}
}
