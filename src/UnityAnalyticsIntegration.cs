/*
 * Starts the Unity Analytics SDK when this component's Start runs.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour {


	void Start()
	{
		UnityAnalytics.StartSDK ("YOUR_UNITY_ANALYTICS_APP_ID");
		
	}
	
}
