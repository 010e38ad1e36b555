/*
 * Delegate for mouse drawing events, taking an untyped sender and MouseDrawingEventArgs.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void MouseDrawingEventHandler (object sender, MouseDrawingEventArgs e);
}
