using System;
using UnityEngine;

/// <summary>
/// Network data of a car's player, as bots and nitro read it.
/// </summary>
public class CarNetworkSync : MonoBehaviour
{
	public CarNetworkSync.SyncedPlayerData PlayerData = new CarNetworkSync.SyncedPlayerData();

	/// <summary>
	/// Unset (0) catch-up values leave the bot its own defaults; nitroCharges 0 means a random
	/// count and -1 none (see BotCarController and CarNitro).
	/// </summary>
	[Serializable]
	public class SyncedPlayerData
	{
		public float catchUpSpeedUp;

		public float catchUpSlowDown;

		public int nitroCharges;
	}
}
