/*
 * Delegate for a deleted sector, taking an untyped sender and SectorEventArgs.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void SectorDeletedEventHandler (object sender, SectorEventArgs e);
}
