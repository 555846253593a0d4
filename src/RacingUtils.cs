using UnityEngine;

public static class RacingUtils
{
	/// <summary>
	/// Seconds as minutes, seconds and hundredths, e.g. 83.456 gives "1:23.45".
	/// </summary>
	public static string FormatTime(float time)
	{
		int hundredths = (int)(time * 100f);
		return string.Format("{0}:{1:D2}.{2:D2}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}

	public static float KmhToMs(int kmh)
	{
		return kmh / 3.6f;
	}

	public static float MsToKmh(float ms)
	{
		return ms * 3.6f;
	}

	/// <summary>
	/// The point of segment a-b closest to point; an end when the projection falls outside.
	/// </summary>
	public static Vector3 ProjectPointToSegment(Vector3 a, Vector3 b, Vector3 point)
	{
		Vector3 segment = b - a;
		float lengthSquare = segment.sqrMagnitude;
		if (lengthSquare == 0f)
		{
			return a;
		}
		float t = Mathf.Clamp01(Vector3.Dot(point - a, segment) / lengthSquare);
		return a + segment * t;
	}
}
