/*
 * Delegate for segment updates, taking an untyped sender and SegmentUpdatedEventArgs.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void SegmentUpdatedEventHandler (object sender, SegmentUpdatedEventArgs e);
}
