/*
 * Delegate for key events, taking an untyped sender and KeyEventArgs.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void KeyEventHandler (object sender, KeyEventArgs e);
}
