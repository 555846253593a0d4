// Stand-in for the Unity engine: Random
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		public static float value => (float)rng.NextDouble();

		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

		// max is exclusive
		public static int Range(int min, int max) => rng.Next(min, max);
	}
}
