namespace Renmevik.Common.Statistics
{
	/// <summary>
	/// The tracked pages (screens); a page view is sent with the name of its page.
	/// </summary>
	public enum StatisticsTrackingEventPage
	{
		ApplicationSettingsPopup,
		COLLECTIONS_VIDEOAUTHORING,
		DEVICE_LOCAL_COLLECTION,
		Navigation,
		OrganizerMyCaptures,
		OrganizerSearchResult,
		Plalist,
		RemoteHome,
		Settings,
		SignInActivity,
		Tagger,
		UserSubscriptions,
		WebNavigationPage,
		playlist,
	}
}
