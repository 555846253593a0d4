using UnityEngine;

/// <summary>
/// Shares a car's driving input over the network: the owner's input goes out with every sync and
/// drives the other players' copies of the car.
/// </summary>
public class SyncronizeInput : Photon.MonoBehaviour
{
	private ICar car;

	private void Awake()
	{
		this.car = GameObjectUtils.GetComponentByInterface<ICar>(base.gameObject);
	}

	/// <summary>
	/// Takes the control from the local player (at the finish): the input handler stops and holds
	/// the car with the hand brake, which the next sync passes on. The handler is handed the car,
	/// as a handler that never started (asleep in the car's role) has none.
	/// </summary>
	public void BlockInput()
	{
		PlayerInputHandler inputHandler = base.GetComponent<PlayerInputHandler>();
		inputHandler.car = this.car;
		inputHandler.BlockInput();
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(this.car.Accelarate);
			stream.SendNext(this.car.Brake);
			stream.SendNext(this.car.Steer);
			stream.SendNext(this.car.Handbrake);
		}
		else
		{
			this.car.Accelarate = (float)stream.ReceiveNext();
			this.car.Brake = (float)stream.ReceiveNext();
			this.car.Steer = (float)stream.ReceiveNext();
			this.car.Handbrake = (bool)stream.ReceiveNext();
		}
	}
}
