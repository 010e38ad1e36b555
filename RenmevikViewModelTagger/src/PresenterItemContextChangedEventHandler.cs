/*
 * Delegate for presenter item context changes, passing the sender and event arguments.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void PresenterItemContextChangedEventHandler (object sender, PresenterItemContextChangedEventArgs e);
}
