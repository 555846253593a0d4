/*
 * Races the player against recorded laps. Once Global is ready, it asks the server for a replay of
 * this track and lap count and listens for the player's car reaching the start and the finish.
 * Each start begins recording a new TrackData appended to tracks. Each finish saves that lap to
 * the server, ranks all laps by total time and replays the fastest as a ghost while the next lap
 * is recorded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrackManager : MonoBehaviour
{
    public WaypointAgent playerCar;
    public TrackPlayer trackPlayer;
	public TrackRecorder trackRecorder;
	public RaceController raceController;
	public List<TrackData> tracks = new List<TrackData>();

    void Awake()
	{
		Global.CallAfterInit(Init);
	}


	void Init()
	{
		var replayRequest = new S.ReplayRequest();
		replayRequest.laps = raceController.TotalLaps;
		replayRequest.trackName = Global.instance.loadedLevelName;
		Global.Server.RequestReplay(replayRequest, onReplayReady);

		playerCar.OnReachFinish += OnFinishLap;
		playerCar.OnReachStart += OnGameBegin;
	}


	void OnDestroy()
	{
		playerCar.OnReachFinish -= OnFinishLap;
		playerCar.OnReachStart -= OnGameBegin;
	}

	void onReplayReady(List<TrackData> replays)
	{
	    if (replays.Count > 0)
	    {
	    	// Inserted at the front so the lap being recorded stays last in the list.
	    	tracks.Insert(0, replays[0]);
	        trackPlayer.Track = replays[0];
		}
	}


	void OnGameBegin(WaypointAgent car)
	{
	    StartRecording();
		if (trackPlayer.Track != null)
		{
			trackPlayer.Play();
		}
	}

    void OnFinishLap(WaypointAgent car)
    {
        trackRecorder.StopTrack();

        // StartRecording appends each new lap, so the last entry is the lap just finished, even
        // after earlier sorts.
        var currentTrack = tracks[tracks.Count - 1];

        Global.Server.WriteReplay(currentTrack);

        // Sorts ascending by totalTime, so tracks[0] is the fastest lap.
        tracks.Sort(CompareTracks);
        var opponentTrack = tracks[0];

        var placementLabel = car.GetComponent<Widget3dSpawner>().widgetGameObj.GetComponent<UnityEngine.UI.Text>();
        // Green shows the gap to the second-best lap, which is negative or zero: 61.20 against
        // 63.00 prints 61.20 [00FF00]-1.80. With a single lap, no text is set.
        if (currentTrack == opponentTrack)
        {
            if (tracks.Count >= 2)
            {
                var best = tracks[1];
                placementLabel.text = currentTrack.totalTime.ToString("f2") +
                                " [00FF00]" + (currentTrack.totalTime - best.totalTime).ToString("f2");
            }
        }
        else
        {
            // Red shows how far the lap is behind the best: 65.50 against 63.00 prints 65.50
            // [FF0000]+2.50.
            placementLabel.text = currentTrack.totalTime.ToString("f2") +
                                " [FF0000]+" + (currentTrack.totalTime - opponentTrack.totalTime).ToString("f2");
        }

        trackPlayer.Track = opponentTrack;
        trackPlayer.Play();

        StartRecording();
    }
	
	int CompareTracks(TrackData a, TrackData b)
	{
		if (a.totalTime > b.totalTime) {
			return 1;}
		if (a.totalTime < b.totalTime) {
			return -1;}
		return 0;
	}

	void StartRecording()
	{
		// Each lap gets a fresh TrackData carrying the race's lap count, and the recorder writes
		// into that same object.
		tracks.Add(new TrackData { laps = raceController.TotalLaps });
		trackRecorder.currentTrack = tracks[tracks.Count-1];
        trackRecorder.StartTrack(Main.instance.player.transform);
	}
}
