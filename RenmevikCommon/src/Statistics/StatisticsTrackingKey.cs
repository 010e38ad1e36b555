namespace Renmevik.Common.Statistics
{
	/// <summary>
	/// The names of the events sent to the analytics service.
	/// </summary>
	public static class StatisticsTrackingKey
	{
		/// <summary>
		/// A page (screen) view.
		/// </summary>
		public const string Screen = "screen_view";

		/// <summary>
		/// A tracked event (category, action, label and value).
		/// </summary>
		public const string TrackingEvent = "tracking_event";
	}
}
