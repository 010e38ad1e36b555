namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Enumeration to characterize the state of a <see cref="VideoCompositionExportViewModel"/>.
	/// Valid state transition workflow is: None->Running->Finished/Cancelled, None->Cancelled.
	/// Note some states can cause automatic modifications to other states, eg. <see cref="VideoCompositionExportViewModel.Cancel"/> causes <see cref="VideoCompositionExportViewModel.State"/>
	/// to be changed to <see cref='State=VideoCompositionExportState.Cancelled'/>. 
	/// </summary>
	public enum VideoCompositionExportState
	{
		/// <summary>
		/// Export has not yet started.
		/// </summary>
		None,

		/// <summary>
		/// Export is currently running.
		/// </summary>
		Running,

		/// <summary>
		/// Export has successfully finished.
		/// </summary>
		Finished,

		/// <summary>
		/// Export has been cancelled by client.
		/// </summary>
		Cancelled,

		/// <summary>
		/// Export failed.
		/// </summary>
		/// Possible reasons include IO and export errors.
		Failed,
		/// <summary>
		/// The tagger activity's name for None (ready to export, not started).
		/// </summary>
		READY = None,
		/// <summary>
		/// The tagger view's name for None (checked before the export, not started).
		/// </summary>
		PreCheck = None
	}
}
