/*
 * Reports a sector move, with the old and new positions as separate SectorEventArgs.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void SectorPositionChangedEventHandler (object sender, SectorEventArgs oldPos, SectorEventArgs newPos);
}
