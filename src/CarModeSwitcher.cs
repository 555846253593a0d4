/*
 * Sets up a car for one CarMode. Init stores the mode and freezes the rigidbody. Per mode it then
 * sets the collider, name and tag, and for the two player modes Main's player reference. Last, it
 * enables that mode's inspector-assigned behaviour list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarModeSwitcher : MonoBehaviour {

	/// <summary>
	/// Init only enables the chosen list and never disables anything, so behaviours already enabled
	/// on the prefab stay on.
	/// </summary>
	public List<Behaviour> playerPvpMineComponents;
	public List<Behaviour> playerPvpRemoteComponents;
	public List<Behaviour> replayComponents;
	public List<Behaviour> botComponents;
	public List<Behaviour> botRemoteComponents;
	public List<Behaviour> garageComponents;
	public List<Behaviour> dragComponents;

	private CarMode _mode;

    public CarMode mode {
        get{
            return _mode;
        }
    }

	public void Init(CarMode mode) {

        _mode = mode;

		List<Behaviour> componentsList = new List<Behaviour>();

		// Freezes every position and rotation axis in all modes.
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;

		CarData carData = GetComponent<CarData>();

		// A mode with no case keeps the empty list, so no behaviour is enabled.
		switch (mode) {
			case CarMode.PLAYER_PVP_MINE:
				Main.instance.Player = this.gameObject;
				componentsList = playerPvpMineComponents;
				collider.enabled = true;
				name = "car_" + carData.CarClass + "_" + carData.Car.model + "_pvp_mine";

				// Route-test races also add a trajectory tracker to the local player's car.
				if (Global.instance.mode == RacingMode.ROUTE_TEST) {
					gameObject.AddComponent<CarTrajectoryTracker>();
				}

				break;

			case CarMode.PLAYER_PVP_REMOTE:
				componentsList = playerPvpRemoteComponents;
				collider.enabled = true;
				name = "car_" + carData.CarClass + "_" + carData.Car.model + "_pvp_remote";
                tag = "Puppet";
				break;

			case CarMode.REPLAY:
				componentsList = replayComponents;
				collider.enabled = true;
				// Replay cars keep a trigger collider, so they report overlaps without physical
				// contact.
				collider.isTrigger = true;
				tag = "Replay";
				break;

			case CarMode.BOT_MINE:
				componentsList = botComponents;
				collider.enabled = true;
				name = "car_" + carData.CarClass + "_" + carData.Car.model + "_bot_mine";
				tag = "AI";
				break;

			case CarMode.BOT_REMOTE:
				componentsList = botRemoteComponents;
				collider.enabled = true;
				name = "car_" + carData.CarClass + "_" + carData.Car.model + "_bot_remote";
				tag = "AI";
				break;

		case CarMode.GARAGE:
				componentsList = garageComponents;
				collider.enabled = false;
				break;

		case CarMode.PLAYER_DRAG_MINE:
				Main.instance.Player = this.gameObject;
				componentsList = dragComponents;
				collider.enabled = false;
				break;
		}

		for (int i = 0; i < componentsList.Count; i++) {
			componentsList[i].enabled = true;
		}
	}

	/// <summary>
	/// Disables every Behaviour on this object, this component included.
	/// </summary>
	private void SwitchOffAllComponents() {
		var interactableComponents = GetComponents<Behaviour>();
		foreach (var component in interactableComponents) {
			component.enabled = false;
		}
	}
}
