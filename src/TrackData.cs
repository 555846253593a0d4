/*
 * Plain data for one recorded run: driver, track, car, lap count, timing and the list of samples.
 */
using System.Collections.Generic;

public class TrackData {
  public string userName;
  public string userId;
  public float totalTime; // in seconds
  public float sampleRate; // in seconds
  public string trackName;
  public int laps;
  public S.Car car;
  
  public List<SampleData> samples = new List<SampleData>();

  /// <summary>
  /// Converting to milliseconds truncates: 12.3456 s becomes 12345.
  /// </summary>
  public int totalTimeMsec {
    get {
      return (int)(totalTime * 1000);
    }
    set {
      totalTime = value / 1000.0f;
    }
  }
}
