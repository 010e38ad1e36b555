namespace Renmevik.Common.Statistics
{
	/// <summary>
	/// Sends page views and events to the analytics service.
	/// </summary>
	public interface IGoogleAnalyticsSender
	{
		void SendGoogleAnalyticsPageView(string url);
		void SendGoogleAnalyticsEvent(string category, string action, string label);
		void SendGoogleAnalyticsEvent(string category, string action, string label, float sizeInKB);
	}
}
