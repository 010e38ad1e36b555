namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Interaction mode of the tagger; None means no mode is active.
	/// </summary>
	public enum TaggerMode
	{
		None,
		Playback,
		SectorEditor,
		/// <summary>
		/// The tagger activity's name for Playback (annotating the video).
		/// </summary>
		Annotate = Playback,
		/// <summary>
		/// The tagger activity's name for SectorEditor (editing one instance, a sector).
		/// </summary>
		Instance = SectorEditor
	}
}
