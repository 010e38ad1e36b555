/*
 * Holds the playlist sort order for a content lister, starting at PlaylistId. Sort stores a new
 * order, raises SortOrder's change notification and then refreshes the lister; choosing the
 * current order does nothing.
 */
using System.Windows;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    public class PlaylistSortingViewModel : BindableObject, IPlaylistSortingViewModel 
    {
        #region constructors

        public PlaylistSortingViewModel(IContentListerViewModel listerViewModel)
        {
            m_listerViewModel = listerViewModel;
        }

        #endregion

        private IContentListerViewModel m_listerViewModel;

        private PlaylistSortOrder m_sortOrder = PlaylistSortOrder.PlaylistId;

        public PlaylistSortOrder SortOrder
        {
            get
            {
                return m_sortOrder;
            }
        }

        public void Sort(PlaylistSortOrder order)
        {
            if (m_sortOrder == order)
            {
                return;
            }

            m_sortOrder = order;

            RaisePropertyChanged("SortOrder");

            // The order is not applied here; the lister is only refreshed after a real change.
            m_listerViewModel.Refresh();
        }

        /// <summary>
        /// Every order is accepted.
        /// </summary>
        public bool CanSort(PlaylistSortOrder order)
        {
            return true;
        }
    }
}
