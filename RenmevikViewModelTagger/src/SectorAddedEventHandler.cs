/*
 * Delegate for an added sector, taking an untyped sender and SectorAddedEventArgs.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void SectorAddedEventHandler(object sender, SectorAddedEventArgs e);
}
