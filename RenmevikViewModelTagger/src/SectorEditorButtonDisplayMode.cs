namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Defines which button should be shown in the <see cref="LiveReplayViewModel.ModeViewModel"/>.
	/// </summary>
	public enum SectorEditorButtonDisplayMode
	{
		/// <summary>
		/// Add a sector
		/// </summary>
		AddSector,

		/// <summary>
		/// Edit a sector
		/// </summary>
		EditSector,

		/// <summary>
		/// Collapse the toolbar
		/// </summary>
		Collapse
	}
}
