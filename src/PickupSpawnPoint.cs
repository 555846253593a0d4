using System;
using UnityEngine;

/// <summary>
/// A place on the track where pickups appear; its weight sets how often it is chosen.
/// </summary>
public class PickupSpawnPoint : MonoBehaviour
{
	public void Init(PickupsManager manager)
	{
		throw new NotImplementedException();
	}

	public float GetWeight()
	{
		throw new NotImplementedException();
	}

	public int GetSpawnCount()
	{
		throw new NotImplementedException();
	}

	public bool IsFree()
	{
		throw new NotImplementedException();
	}

	public bool IsCanSpawn()
	{
		throw new NotImplementedException();
	}

	public bool TrySpawnItem(float chance)
	{
		throw new NotImplementedException();
	}
}
