using System;
using UnityEngine;

/// <summary>
/// Shares a car's driving input over the network.
/// </summary>
public class SyncronizeInput : MonoBehaviour
{
	public void BlockInput()
	{
		throw new NotImplementedException();
	}
}
