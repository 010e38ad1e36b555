namespace Renmevik.Common.Statistics
{
	/// <summary>
	/// The parameter names of a tracked event.
	/// </summary>
	public static class StatisticsTrackingEventKey
	{
		public const string Category = "category";
		public const string Action = "action";
		public const string Label = "label";
		public const string Value = "value";
	}
}
