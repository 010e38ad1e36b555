namespace Renmevik.Common.Statistics
{
	/// <summary>
	/// The kinds of application (and store) a tracked link comes from.
	/// </summary>
	public enum StatisticsAppType
	{
		Android,
		AndroidStore,
		Android_Native_App,
	}
}
