using System;
using UnityEngine;

/// <summary>
/// Sends race events of the local player to the other players of the network race.
/// </summary>
public class GlobalPhotonConnector : MonoBehaviour
{
	public void CallRegisterFinish(RaceResult result)
	{
		throw new NotImplementedException();
	}
}
