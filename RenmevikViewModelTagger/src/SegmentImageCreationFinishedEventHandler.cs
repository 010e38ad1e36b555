/*
 * Finished counterpart of the segment image delegate; both use SegmentImageEventArgs.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void SegmentImageCreationFinishedEventHandler (object sender, SegmentImageEventArgs e);
}
