/*
 * Holds the current playlist sort order and changes it through Sort, which CanSort guards for the
 * requested order.
 */
using System.ComponentModel;

using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Organizer
{
    public interface IPlaylistSortingViewModel : INotifyPropertyChanged
    {
        PlaylistSortOrder SortOrder { get; }

        void Sort(PlaylistSortOrder order);
        bool CanSort(PlaylistSortOrder order);
    }
}
