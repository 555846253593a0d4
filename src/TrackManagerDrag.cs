using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets up a drag race track: the player's car alone on the strip, from the start lights to the
/// finish line, where its run ends the race with its time.
/// </summary>
public class TrackManagerDrag : MonoBehaviour
{
	public RaceController raceController;

	/// <summary>
	/// The finish line faces along the strip; a car on its far side has reached it.
	/// </summary>
	public Transform finish;

	private WaypointAgent playerCar;

	void Start()
	{
		if (Global.instance.mode == RacingMode.DRAG_RACE)
		{
			Global.CallAfterInit(Init);
		}
		else
		{
			// In any other mode this component stays inactive.
			this.enabled = false;
		}
	}

	/// <summary>
	/// The drag HUD's buttons call the car through the context's model, which is set as soon as the
	/// car exists.
	/// </summary>
	void Init()
	{
		var player = PhotonNetwork.Instantiate("player_car", Vector3.zero, Quaternion.identity, 0);
		playerCar = player.GetComponent<WaypointAgent>();

		player.GetComponent<CarData>().Car = Global.Server.GetOrCreatePlayerCar();
		player.GetComponent<CarModeSwitcher>().Init(CarMode.PLAYER_DRAG_MINE);
		IngameViewModel.instance.Context.DragRacingCar.model = player.GetComponent<DragRacingCar>();
		Main.instance.dragRacingCamera.SetTarget(player.transform);

		raceController.routeSwitcher.activeRoute.SetupCarPositions(new List<Transform> { player.transform });
		raceController.RunStartLight();
	}

	/// <summary>
	/// The run is the race's one and last lap: at the finish the car passes it, and RaceController
	/// ends the race as at the end of any race.
	/// </summary>
	void Update()
	{
		if (raceController.IsInRace && Vector3.Dot(playerCar.transform.position - finish.position, finish.forward) >= 0f)
		{
			playerCar.CurrentLap = raceController.TotalLaps;
			playerCar.OnLapPassed(playerCar);
		}
	}
}
