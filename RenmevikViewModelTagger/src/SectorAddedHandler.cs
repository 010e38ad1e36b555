/*
 * Callback for an added sector, typed to the filter stats view model sender.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	public delegate void SectorAddedHandler(IFilterStatsViewModel sender, IPresenterItemSector sector);
}
