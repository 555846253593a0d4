// Stand-in for the Unity engine: Time, advanced a fixed step per frame by EngineLoop
namespace UnityEngine
{
	public static class Time
	{
		const float step = 0.02f;

		internal static double now;
		static double realNow;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = step;

		public static float deltaTime { get; private set; } = step;

		public static int frameCount { get; private set; }

		public static float time
		{
			get { return (float)now; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)realNow; }
		}

		internal static bool Reached(double moment)
		{
			return now + 1e-6 >= moment;
		}

		internal static void Advance()
		{
			deltaTime = step * timeScale;
			now += (double)step * timeScale;
			// Real time moves one unscaled step per frame instead of following the wall clock as
			// in Unity, so 50 frames always count as one second.
			realNow += step;
			frameCount++;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			fixedDeltaTime = step;
			deltaTime = step;
			now = 0;
			realNow = 0;
			frameCount = 0;
		}
	}
}
