/*
 * Callback for a removed sector, typed to the filter stats view model sender.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	public delegate void SectorRemovedHandler(IFilterStatsViewModel sender, IPresenterItemSector sector);
}
