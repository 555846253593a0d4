using System;
using UnityEngine;

/// <summary>
/// Applies the pickups a car collects and counts the money they gave.
/// </summary>
public class CarPickupProcess : MonoBehaviour
{
	public void OnItemPickup(PickupItem item)
	{
		throw new NotImplementedException();
	}

	public int GetCollectedMoney()
	{
		throw new NotImplementedException();
	}
}
