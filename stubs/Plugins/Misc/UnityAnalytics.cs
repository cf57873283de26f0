// Stand-in for the old Unity Cloud Analytics SDK: starting it does nothing and nothing is recorded.
namespace UnityEngine.Cloud.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
		NotInitialized,
	}

	public static class UnityAnalytics
	{
		public static AnalyticsResult StartSDK(string appId)
		{
			return AnalyticsResult.Ok;
		}
	}
}
