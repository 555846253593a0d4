/*
 * Reports the current lap time and total race time as seconds since timestamps that subclasses
 * set. Both read zero until a subclass sets reachStart.
 */
using UnityEngine;

public class BaseTimer : MonoBehaviour
{
  protected float raceBeginTimestamp;
  protected float lapBeginTimestamp;

  protected bool reachStart;

  public float CurrentLapTime
  {
    get
    { 
      if (reachStart)
      {
        return (Time.time - lapBeginTimestamp);
      }

      return 0;
    }
  }

  public float TotalTime
  { 
    get
    {
      if (reachStart)
      {
        return (Time.time - raceBeginTimestamp);
      }

      return 0;
    }
  }
}
