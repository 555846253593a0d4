/*
 * Starts the Unity Analytics SDK with a project ID on Start.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		UnityAnalytics.StartSDK("YOUR_UNITY_ANALYTICS_PROJECT_ID");
	}
}
