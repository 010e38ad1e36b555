/*
 * Callback for an updated sector, typed to the filter stats view model sender.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	public delegate void SectorUpdatedHandler(IFilterStatsViewModel sender, IPresenterItemSector sector);
}
