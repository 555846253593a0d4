/*
 * Times a lap from a WaypointAgent's events: reaching the start starts both clocks, and reaching
 * the finish restarts the lap clock. It subscribes in Awake, so car must be assigned before then.
 */
using UnityEngine;

public class TimeTrialTimer : BaseTimer 
{
  public WaypointAgent car;

  void Awake() 
  {
    car.OnReachStart += OnReachStart;
    car.OnReachFinish += OnReachFinish;
  }

  void OnDestroy() 
  {
    car.OnReachStart -= OnReachStart;
    car.OnReachFinish -= OnReachFinish;
  }

  void OnReachStart(WaypointAgent car) 
  {
    reachStart = true;
    lapBeginTimestamp = raceBeginTimestamp = Time.time;
  }
  
  void OnReachFinish(WaypointAgent car)
  {
    lapBeginTimestamp = Time.time;
  }
}
