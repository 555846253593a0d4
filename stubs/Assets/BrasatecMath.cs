// Stand-in for the BrasatecMath utility script: signed yaw angles in degrees and a tolerant float compare
using UnityEngine;

public static class BrasatecMath
{
	// Signed angle from a to b around the up axis, seen from above: positive when b is turned clockwise (-180..180).
	public static float AngleBetweenTwoVectors(Vector3 a, Vector3 b)
	{
		return Mathf.Atan2(a.z * b.x - a.x * b.z, Vector3.Dot(a, b)) * Mathf.Rad2Deg;
	}

	// Signed yaw from a's forward direction to b's.
	public static float AngleBetweenTwoQuaternions(Quaternion a, Quaternion b)
	{
		return AngleBetweenTwoVectors(a * Vector3.forward, b * Vector3.forward);
	}

	public static bool IsEquals(float a, float b, float epsilon)
	{
		return Mathf.Abs(a - b) < epsilon;
	}
}
