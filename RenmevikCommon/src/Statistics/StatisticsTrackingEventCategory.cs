namespace Renmevik.Common.Statistics
{
	/// <summary>
	/// The categories of the tracked events; an event is sent with the name of its category.
	/// </summary>
	public enum StatisticsTrackingEventCategory
	{
		Collection,
		General,
		GetLocations,
		LibraryDocument,
		LibraryDocumentCollectionUploadAndSync,
		Menu,
		Native_Statistics_Category,
		Presenter,
		Upsell,
	}
}
