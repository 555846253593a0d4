using System;
using UnityEngine;

/// <summary>
/// A kind of pickup: its prefab and its weight in the random choice of what to spawn.
/// </summary>
[Serializable]
public class PickupDesc
{
	public PICKUP_TYPE type;

	public GameObject itemPrefab;

	public float probability;
}
