// Stand-in for the Unity engine: Mathf
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) => Math.Abs(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Asin(float f) => (float)Math.Asin(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Round(float f) => (float)Math.Round(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static float Max(float a, float b, float c) => Max(Max(a, b), c);
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;

		// Equal to about six significant digits (absolute near zero).
		public static bool Approximately(float a, float b) =>
			Math.Abs(a - b) <= 1e-6f * Math.Max(1f, Math.Max(Math.Abs(a), Math.Abs(b)));

		public static float DeltaAngle(float current, float target)
		{
			float d = (target - current) % 360f;
			if (d < 0f)
				d += 360f;
			return d > 180f ? d - 360f : d;
		}

		// Critically damped spring towards target over about smoothTime seconds of game time, stepped by
		// its exact solution: x(t) = (x0 + (v0 + w x0) t) e^(-w t), w = 2 / smoothTime.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float dt = Time.deltaTime, omega = 2f / Math.Max(0.0001f, smoothTime);
			float offset = current - target, k = (currentVelocity + omega * offset) * dt;
			float decay = (float)Math.Exp(-omega * dt);
			currentVelocity = (currentVelocity - omega * k) * decay;
			// Unity also stops at target rather than pass it; here the result can overshoot and
			// come back.
			return target + (offset + k) * decay;
		}
	}
}
