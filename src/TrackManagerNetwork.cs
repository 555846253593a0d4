using System.Linq;
using UnityEngine;

/// <summary>
/// Sets up a network race track: the local player's car, bots on the start places that no player
/// takes, the cars on the start positions, then the start lights.
/// </summary>
public class TrackManagerNetwork : MonoBehaviour
{
	public RaceController raceController;

	void Start()
	{
		if (Global.instance.mode.IsNetworkMode())
		{
			Global.CallAfterInit(Init);
		}
		else
		{
			this.enabled = false;
		}
	}

	void Init()
	{
		S.Car playerCar = Global.Server.GetOrCreatePlayerCar();
		CreateCar(playerCar, CarMode.PLAYER_PVP_MINE);
		// Every start position is a player's place, MaxClients in all.
		for (int i = raceController.Cars.Count; i < MatchMaking.MaxClients; i++)
		{
			CreateCar(Global.Server.CreateDefaultCar(playerCar.model), CarMode.BOT_MINE);
		}

		raceController.routeSwitcher.activeRoute.SetupCarPositions(raceController.Cars.Select(car => car.transform).ToList());
		raceController.RunStartLight();
	}

	void CreateCar(S.Car car, CarMode mode)
	{
		GameObject carObject = PhotonNetwork.Instantiate("player_car", Vector3.zero, Quaternion.identity, 0);
		carObject.GetComponent<CarData>().Car = car;
		carObject.GetComponent<CarModeSwitcher>().Init(mode);
	}
}
