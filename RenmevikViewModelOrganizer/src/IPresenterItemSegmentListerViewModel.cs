/*
 * Presenter item lister for segments, whose data retriever is injected through its Init method.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Organizer
{
	public interface IPresenterItemSegmentListerViewModel : IPresenterItemListerViewModel
	{
		void InitPresenterItemSegmentListDataRetriever(IPresenterItemSegmentListDataRetriever presenterItemSegmentListDataRetriever);
	}
}
