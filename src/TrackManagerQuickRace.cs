/*
 * Runs a quick race against ghosts. In QUICK_RACE mode it opens an offline Photon room and
 * requests replays for the track, then spawns the player's car and one TrackPlayer per replay. The
 * start is held until the start lights finish; then the ghosts play, the player's run is recorded
 * and the race begins. On completion the run is sent to the server, the profile's race time is
 * updated and the server data is saved. In any other mode the component disables itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrackManagerQuickRace : MonoBehaviour
{
    public GameObject playerPrototype;
    public WaypointAgent playerCar;
    public TrackPlayer trackPlayerPrototype;
    public RaceController raceController;
    public TrackRecorder trackRecorder;
    public ResultsScreen resultsScreen;

    List<TrackPlayer> trackPlayers = new List<TrackPlayer>();
    TrackData currentTrack = new TrackData();

    void Start()
    {
        if (Global.instance.mode == RacingMode.QUICK_RACE)
        {
            Global.CallAfterInit(Init);

            // autoStart is turned off so the race waits for OnRaceControllerReady after the start
            // lights.
            raceController.autoStart = false;
            raceController.OnStartLightDone += OnRaceControllerReady;
            raceController.OnRaceComplete += OnRaceComplete;

            // Offline mode with a room lets PhotonNetwork.Instantiate spawn the car without a
            // server connection.
            PhotonNetwork.offlineMode = true;
            PhotonNetwork.CreateRoom(null);
        }
        else
        {
            this.enabled = false;
        }

    }

    void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so this also runs without effect
        // in other modes.
        raceController.OnStartLightDone -= OnRaceControllerReady;
        raceController.OnRaceComplete -= OnRaceComplete;
    }


    void Init()
    {
        var replayRequest = new S.ReplayRequest();
        // The laps RaceController sets at the lights, from the class of the race's one car and the
        // track; they are not set yet here.
        replayRequest.laps = GameSettings.instance.GetLapsByCarClass(Global.Server.GetOrCreatePlayerCar().GetCarClass()) + GameSettings.instance.GetLapsByScene(Global.instance.loadedLevelName);
        replayRequest.trackName = Global.instance.loadedLevelName;
        Global.Server.RequestReplay(replayRequest, onReplayReady);
    }

    void onReplayReady(List<TrackData> replays)
    {
        // The car is spawned only after the replays arrive, so the start lights and car positions
        // wait for the server's reply.
        var player = PhotonNetwork.Instantiate("player_car", Vector3.zero, Quaternion.identity, 0);
        playerCar = player.GetComponent<WaypointAgent>();

        var carData = player.GetComponent<CarData>();
        carData.Car = Global.Server.GetOrCreatePlayerCar();
        player.GetComponent<CarModeSwitcher>().Init(CarMode.PLAYER_PVP_MINE);

        Main.instance.Player = player;

        raceController.RunStartLight();

        var carTransforms = raceController.Cars.Select(car => car.transform);

        raceController.routeSwitcher.activeRoute.SetupCarPositions(carTransforms.ToList());

        // Each replay is played as a ghost by its own copy of the track player.
        foreach (var replay in replays)
        {
            var trackPlayer = Instantiate(trackPlayerPrototype) as TrackPlayer;
            trackPlayer.Track = replay;
            trackPlayers.Add(trackPlayer);
        }
    }

    void OnRaceControllerReady()
    {
        for (int i = 0; i < trackPlayers.Count; ++i)
        {
            trackPlayers[i].Play();
        }

        // currentTrack is one object for the whole race, and the recorder appends samples to it.
        trackRecorder.currentTrack = currentTrack;
        trackRecorder.StartTrack(Main.instance.player.transform);
        raceController.StartRace();
    }

    void OnRaceComplete()
    {
        trackRecorder.StopTrack();
        // Laps are read only now, after RaceController has set them for this race.
        currentTrack.laps = raceController.TotalLaps;

        Global.Server.WriteReplay(currentTrack);
        // trackName was filled in by StopTrack just above.
        Global.UserProfile.UpdateRaceTime(currentTrack.trackName, currentTrack.totalTimeMsec);
        Global.Server.Save();
    }
}
