namespace Renmevik.Common.Statistics
{
	/// <summary>
	/// The actions of the tracked events; an event is sent with the name of its action.
	/// </summary>
	public enum StatisticsTrackingEventAction
	{
		AccountUploadAndSyncCompleted,
		Click,
		MakeDocumentAvailableOffline,
		MoveCloudSessionToLocalCollection,
		MoveLocalSessionToCloudCollection,
		OpenPPFromPop,
		OpenPlansFromPop,
		PresenterItemDelete,
		RemoveOfflineDocumentFlag,
		Success,
		SyncButtonClicked,
		TrialDialog_RenewMyRenmevik,
		TrialDialog_TryMyRenmevik,
	}
}
