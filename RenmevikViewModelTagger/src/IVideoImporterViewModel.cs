namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Imports a video clip as a new match: an interactive trimmer whose Finished event hands over
	/// the match created.
	/// </summary>
	public interface IVideoImporterViewModel : IInteractiveVideoTrimmerViewModel
	{
	}
}
