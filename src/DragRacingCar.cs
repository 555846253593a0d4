using System;
using UnityEngine;

/// <summary>
/// The car in a drag race, driven by the gas, gear-up and nitro buttons.
/// </summary>
public class DragRacingCar : MonoBehaviour
{
	public void OnPressGas()
	{
		throw new NotImplementedException();
	}

	public void OnReleaseGas()
	{
		throw new NotImplementedException();
	}

	public void OnPressGearUp()
	{
		throw new NotImplementedException();
	}

	public void OnPressNitro()
	{
		throw new NotImplementedException();
	}
}
