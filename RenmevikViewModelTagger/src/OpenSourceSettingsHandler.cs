namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Occurs when the user wants to open the source settings for a single source.
	/// </summary>
	/// <param name="sender">object through which the handler gets</param>
	/// <param name="configuration">The <see cref="ILiveDocumentConfiguration">configuration</see> that should be edited</param>
	public delegate void OpenSourceSettingsHandler(ILiveDocumentViewModel sender, ILiveDocumentConfiguration configuration);
}
