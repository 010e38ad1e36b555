namespace Renmevik.Common.Statistics
{
	/// <summary>
	/// The labels of the tracked events; an event is sent with the name of its label.
	/// </summary>
	public enum StatisticsTrackingEventLabel
	{
		AlreadyLocked,
		Collection,
		Expired,
		GetLocations,
		LoggedIn,
		MoveDialog,
		MoveToSyncListForSharing,
		MyRenmevikActivityTryMyRenmevikButton,
		NotSynchronized,
		QuotaExceeded,
		ShareExpress,
		Unlock,
		UploadAndSyncFailedOrCanceled,
		UploadAndSyncSucceeded,
		Video,
		myRenmevik,
	}
}
