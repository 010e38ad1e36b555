/*
 * Holds the two filter values of the playlist list, the search text and the playlist kind, and
 * calls Refresh on the lister it was built with after each real change. Changes arrive either
 * through direct calls or through global routed commands bound in the constructor, whose handlers
 * unpack the parameter and forward it to the same public methods. Clearing goes through Search and
 * SearchKind, so their no-change checks and the refresh apply there too. The lister reads
 * StringToSearch and Kind back when it lists again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// Holds the playlist search text and kind filter, and refreshes the lister when either
    /// changes.
    /// </summary>
    public class PlaylistSearchViewModel : ViewModelBase, IPlaylistSearchViewModel
    {
        #region constructors

        public PlaylistSearchViewModel(IContentListerViewModel listerViewModel)
        {
            // The lister is only ever called back through Refresh.
            m_listerViewModel = listerViewModel;
            // The bindings are made once here, at construction.
            InitCommandBindings();
        }

        #endregion

        #region properties

        private IContentListerViewModel m_listerViewModel;

        /// <summary>
        /// Starts empty, so CanClearSearch is false until a search is made.
        /// </summary>
        private string m_searchString = String.Empty;

        /// <summary>
        /// All means no kind filter, and CanClearAllFilter compares against it.
        /// </summary>
        private PlaylistKind m_playlistKind = PlaylistKind.All;

        #endregion properties

        #region ISearchViewModel members

        public string StringToSearch
        {
            get
            {
                return m_searchString;
            }
        }

        public bool CanSearch(string searchString)
        {
            // Every text is accepted, null included.
            return true;
        }

        public void Search(string searchString)
        {
            // Null stands for no search, so null while the search is already empty is treated as
            // no change.
            if (searchString == null && String.IsNullOrEmpty(m_searchString))
            {
                return;
            }

            // Compares by value, so searching for the same text twice refreshes only once.
            if (searchString == m_searchString)
            {
                return;
            }

            // A null search that gets past the checks is stored as null, and CanClearSearch treats
            // that as empty.
            m_searchString = searchString;

            // The field is already set when Refresh runs, so the lister reads the new text when it
            // lists again.
            RaisePropertyChanged("StringToSearch");

            m_listerViewModel.Refresh();
        }

        public bool CanClearSearch
        {
            get
            {
                // Null and empty text both count as having no search to clear.
                return !String.IsNullOrEmpty(StringToSearch);
            }
        }

        public void ClearSearch()
        {
            if (CanClearSearch)
            {
                // Clears with an empty string, not null.
                Search(String.Empty);
            }
        }

        public bool CanSearchInSegment(string stringToSearch)
        {
            // Searching within a segment is never offered by this view model.
            return false;
        }

        public void SearchInSegment(string stringToSearch)
        {
            throw new NotImplementedException("PlaylistSearchViewModel.SearchInSegment");
        }


        public bool CanClearAllFilter
        {
            get
            {
                // For example, kind Smart with empty text gives true, while kind All with empty
                // text gives false.
                return m_playlistKind != PlaylistKind.All || this.CanClearSearch;
            }
        }

        /// <summary>
        /// Each part refreshes the lister on its own, so clearing both text and kind causes two
        /// refreshes.
        /// </summary>
        public void ClearAllFilter()
        {
            if (CanSearch(String.Empty))
            {
                // A no-op when the text is already empty, thanks to the checks in Search.
                Search(String.Empty);
            }

            if (CanSearchKind(PlaylistKind.All))
            {
                SearchKind(PlaylistKind.All);
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return PresenterCommands.SearchCommand;
            }
        }

        /// <summary>
        /// A parameter that is not a string becomes null and is handled like clearing the search.
        /// </summary>
        private void Search_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            string s = e.Parameter as string;
            Search(s);
            // Marks the command as handled so it is not routed further.
            e.Handled = true;
        }

        private void Search_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            string s = e.Parameter as string;
            // Always true, since CanSearch accepts any text.
            e.CanExecute = CanSearch(s);
        }

        public ICommand SearchInSegmentCommand
        {
            get
            {
                return PresenterCommands.SearchInSegmentCommand;
            }
        }

        private void SearchInSegment_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            string s = e.Parameter as string;
            SearchInSegment(s);
            e.Handled = true;
        }

        private void SearchInSegment_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            string s = e.Parameter as string;
            e.CanExecute = CanSearchInSegment(s);
        }

        public ICommand ClearAllFilterCommand
        {
            get
            {
                return PresenterCommands.ClearAllFilterCommand;
            }
        }

        private void ClearAllFilter_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            ClearAllFilter();
            // Marks the command as handled so it is not routed further.
            e.Handled = true;
        }

        private void ClearAllFilter_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while a kind filter or a search text is set.
            e.CanExecute = CanClearAllFilter;
        }


        public ICommand ClearSearchCommand
        {
            get
            {
                return PresenterCommands.ClearSearchCommand;
            }
        }

        private void ClearSearch_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            ClearSearch();
            e.Handled = true;
        }

        private void ClearSearch_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while there is search text.
            e.CanExecute = CanClearSearch;
        }

        #endregion

        #region IPlaylistSearchViewModel members

        public PlaylistKind Kind
        {
            get
            {
                return m_playlistKind;
            }
        }

        public bool CanSearchKind(PlaylistKind kind)
        {
            return true;
        }

        public void SearchKind(PlaylistKind kind)
        {
            // Choosing the kind already set changes nothing and sends no refresh.
            if (kind == m_playlistKind)
            {
                return;
            }

            m_playlistKind = kind;

            RaisePropertyChanged("Kind");

            // The kind is stored before Refresh, so the lister lists with the new kind.
            m_listerViewModel.Refresh();
        }
        
        #endregion

        #region Private methods

        /// <summary>
        /// Binds the global commands to the handlers in this class.
        /// </summary>
        private void InitCommandBindings()
        {
            AddGlobalCommandBinding(SearchCommand, new EventHandler<ExecutedRoutedEventArgs>(Search_Execute), new EventHandler<CanExecuteRoutedEventArgs>(Search_CanExecute));
            AddGlobalCommandBinding(SearchInSegmentCommand, new EventHandler<ExecutedRoutedEventArgs>(SearchInSegment_Execute), new EventHandler<CanExecuteRoutedEventArgs>(SearchInSegment_CanExecute));
            AddGlobalCommandBinding(ClearAllFilterCommand, new EventHandler<ExecutedRoutedEventArgs>(ClearAllFilter_Execute), new EventHandler<CanExecuteRoutedEventArgs>(ClearAllFilter_CanExecute));
            AddGlobalCommandBinding(ClearSearchCommand, new EventHandler<ExecutedRoutedEventArgs>(ClearSearch_Execute), new EventHandler<CanExecuteRoutedEventArgs>(ClearSearch_CanExecute));
        }

        #endregion
    }
}
