using System;
using UnityEngine;

/// <summary>
/// Draws tyre marks on the road.
/// </summary>
public class Skidmarks : MonoBehaviour
{
	/// <summary>
	/// Adds a mark segment and returns its index; a lastIndex of -1 starts a new mark instead of
	/// continuing one.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, float width, int lastIndex)
	{
		throw new NotImplementedException();
	}
}
