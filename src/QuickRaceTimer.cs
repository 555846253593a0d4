/*
 * Times the race from RaceController events: race begin starts both the total and lap clocks, and
 * race complete restarts the lap clock. It subscribes in Start and unsubscribes on destroy.
 */
using UnityEngine;

public class QuickRaceTimer : BaseTimer
{
  public RaceController raceController;

  void Start() 
  {
    raceController = Main.instance.raceController;
    raceController.OnRaceBegin += OnRaceBegin;
    raceController.OnRaceComplete += OnRaceComplete;
  }

  private void OnDestroy()
  {
    if (raceController != null)
    {
      raceController.OnRaceBegin -= OnRaceBegin;
      raceController.OnRaceComplete -= OnRaceComplete;
    }
  }

  void OnRaceBegin() 
  {
    reachStart = true;
    lapBeginTimestamp = raceBeginTimestamp = Time.time;
  }
  
  void OnRaceComplete()
  {
    lapBeginTimestamp = Time.time;
  }
}
