// Stand-in for the Unity engine: UnityEngine.Advertisements (the ad service is not rebuilt: no ad is ever ready)
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string appId, bool testMode) => Debug.Log("Advertisement.Initialize " + appId + (testMode ? " (test mode)" : ""));

		public static bool isReady(string zoneId = null) => false;

		public static void Show(string zoneId = null, object options = null)
		{
		}
	}
}
