// Stand-in for the Unity engine: UnityEngine.Cloud.Analytics (the analytics service is not rebuilt: events are printed)
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string projectId) => Console.WriteLine("UnityAnalytics.StartSDK " + projectId);

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
			Console.WriteLine("UnityAnalytics.CustomEvent " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}");
	}
}
