namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Occurs when the user wants to open the event button settings.
	/// </summary>
	/// <param name="sender">object through which the handler gets</param>
	/// <param name="eventButton">The <see cref="EventButton">event button</see> that should be edited</param>
	public delegate void OpenEventButtonSettingsHandler(ILiveReplayViewModel sender, EventButton eventButton);
}
