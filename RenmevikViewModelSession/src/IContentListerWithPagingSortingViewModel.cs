/*
 * Adds a pager or a sorter, plus a visibility flag, to a content lister.
 */
namespace Renmevik.ViewModel.Session
{
	public interface IContentListerWithPagingViewModel : IContentListerViewModel
	{
		IPagingViewModel PagingViewModel { get; set; }
		bool ShowPaging { get; }

		void RefreshCurrentPage();
	}

	public interface IContentListerWithSortingViewModel : IContentListerViewModel
	{
		ISortingViewModel SortingViewModel { get; set; }
		bool ShowSorting { get; }
	}
}
