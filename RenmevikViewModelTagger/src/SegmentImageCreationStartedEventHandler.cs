/*
 * Started counterpart of the segment image delegate; both use SegmentImageEventArgs.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void SegmentImageCreationStartedEventHandler (object sender, SegmentImageEventArgs e);
}
