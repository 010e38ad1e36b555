/*
 * Presenter item lister specialized for matches. Its data retriever and data updater are injected
 * through two separate Init methods.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Organizer
{
	public interface IPresenterItemMatchListerViewModel : IPresenterItemListerViewModel
	{
		void InitPresenterItemMatchListDataRetriever(IPresenterItemMatchListDataRetriever presenterItemMatchListDataRetriever);
		void InitPresenterItemMatchListDataUpdater(IPresenterItemMatchListDataUpdater presenterItemMatchListDataUpdater);
	}
}
