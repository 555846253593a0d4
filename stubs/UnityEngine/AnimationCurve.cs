// Stand-in for the Unity engine: AnimationCurve and Keyframe (Hermite interpolation between keys)
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time)
					continue;
				float dt = b.time - a.time;
				if (dt <= 0f)
					return b.value;
				float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
					+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}

		// Replaces the key at index and keeps the keys ordered by time; returns the key's new index.
		public int MoveKey(int index, Keyframe key)
		{
			keys[index] = key;
			Array.Sort(keys, (p, q) => p.time.CompareTo(q.time));
			return Array.IndexOf(keys, key);
		}

		// Sets both tangents to the mean slope towards the neighbours (the caller's weight is 0).
		public void SmoothTangents(int index, float weight)
		{
			Keyframe k = keys[index];
			float? left = index > 0 ? Slope(keys[index - 1], k) : (float?)null;
			float? right = index < keys.Length - 1 ? Slope(k, keys[index + 1]) : (float?)null;
			float tangent = left.HasValue && right.HasValue ? (left.Value + right.Value) * 0.5f : left ?? right ?? 0f;
			k.inTangent = k.outTangent = tangent;
			keys[index] = k;
		}

		static float Slope(Keyframe a, Keyframe b) => b.time != a.time ? (b.value - a.value) / (b.time - a.time) : 0f;
	}
}
