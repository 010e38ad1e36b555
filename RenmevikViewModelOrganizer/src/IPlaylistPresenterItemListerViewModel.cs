/*
 * Paged lister for playlist presenter items, with its own search and sorting view models.
 * InitPresenterContext supplies the context. TotalItemCount is a long total that can exceed the
 * items one page holds in PresenterItemList.
 */
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    public interface IPlaylistPresenterItemListerViewModel : IContentListerWithPagingViewModel,
         IRefreshableViewModel, IServiceViewModel
    {
        IPlaylistSearchViewModel        SearchViewModel     { get; }
        IPlaylistSortingViewModel       SortingViewModel    { get; }
        void InitPresenterContext(IPresenterContext presenterContext);

        IList<IPresenterItem> PresenterItemList { get; }
        long                  TotalItemCount    { get; }
    }
}
