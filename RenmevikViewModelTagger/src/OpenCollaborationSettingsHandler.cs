namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Occurs when the user wants to open the collaboration setup page.
	/// </summary>
	/// <param name="sender">object through which the handler gets</param>
	/// <param name="configuration">The <see cref="ILiveCollaborationConfiguration">configuration</see> that should be edited</param>
	public delegate void OpenCollaborationSettingsHandler(ILiveCollaborationViewModel sender, ILiveCollaborationConfiguration configuration);
}
