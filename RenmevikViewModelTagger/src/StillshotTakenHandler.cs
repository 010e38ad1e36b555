/*
 * Parameterless callback for a taken stillshot, so handlers get no sender or data.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void StillshotTakenHandler();
}
