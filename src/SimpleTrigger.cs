/*
 * Tracks which colliders are inside this trigger, using enter and exit events, so
 * Waypoint.IsReached can ask whether a given collider intersects it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleTrigger : MonoBehaviour
{
	private HashSet<Collider> collidersInside = new HashSet<Collider>();

	public bool IsIntersect(Collider other)
	{
		return collidersInside.Contains(other);
	}

	private void OnTriggerEnter(Collider other)
	{
		// A HashSet already ignores duplicates, so this check only skips a redundant Add.
		if (!collidersInside.Contains(other))
		{
			collidersInside.Add(other);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (collidersInside.Contains(other))
		{
			collidersInside.Remove(other);
		}
	}
}
