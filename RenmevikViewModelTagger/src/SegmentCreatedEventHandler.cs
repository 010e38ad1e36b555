/*
 * Delegate for a single created segment, taking an untyped sender and SegmentCreatedEventArgs.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void SegmentCreatedEventHandler (object sender, SegmentCreatedEventArgs e);
}
