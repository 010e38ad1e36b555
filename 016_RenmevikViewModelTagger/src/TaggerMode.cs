namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Interaction mode of the tagger; None means no mode is active.
	/// </summary>
	public enum TaggerMode
	{
		None,
		Playback,
		SectorEditor
	}
}
