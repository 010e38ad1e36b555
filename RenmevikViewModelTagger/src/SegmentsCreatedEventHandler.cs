/*
 * Delegate for several created segments, with SegmentsCreatedEventArgs instead of the
 * single-segment arguments.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void SegmentsCreatedEventHandler (object sender, SegmentsCreatedEventArgs e);
}
