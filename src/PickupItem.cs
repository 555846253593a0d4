using System;
using UnityEngine;

/// <summary>
/// An item on the track that a car picks up.
/// </summary>
public class PickupItem : MonoBehaviour
{
	/// <summary>
	/// The line the pickup log shows for this item.
	/// </summary>
	public virtual string ToPickupLog()
	{
		throw new NotImplementedException();
	}
}
