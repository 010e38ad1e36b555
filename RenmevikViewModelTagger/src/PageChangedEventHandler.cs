/*
 * Delegate for page changes, taking an untyped sender and PageChangedEventArgs.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void PageChangedEventHandler (object sender, PageChangedEventArgs e);
}
