/*
 * Owns the organizer's smart-playlist view models and tracks which one is current. Init reads the
 * playlists from the presenter context's playlist manager and builds one
 * MatchSmartPlaylistViewModel per playlist in list order. It wires paging, sorting, data retrieval
 * and the presenter context into each one, then makes the first current if none is. Activation is
 * routed so every playlist other than the current one is deactivated and only the current one
 * follows the requested state. ShowPlaylist switches the current playlist and activates it through
 * that same path.
 */
using System;
using System.Collections.Generic;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;


namespace Renmevik.ViewModel.Organizer
{
    public class PlaylistListViewModel : OrganizerModuleViewModel, IPlaylistListViewModel
    {
        // Too large length to send messages to the client at once
        // Long.MaxValue (9223372036854775807) is too large as well.
        // 0x7FFFFFFF is value that can be express with int
        private const long PRESENTERITEM_PER_PAGE_SMALL_LAYOUT = 0x7FFFFFFF;

        /// <summary>
        /// Set by Init; until then PlaylistList returns null and no playlists exist.
        /// </summary>
        private IPresenterContext m_presenterContext;

        private IPresenterItemCounterViewModel m_presenterItemCounterViewModel;

        /// <summary>
        /// Filled by Init in playlist order; index 0 becomes the default current playlist.
        /// </summary>
        private List<IMatchPlaylistViewModel> m_matchPlaylistViewModelList;

        /// <summary>
        /// Stays null when there are no playlists; Activate and ShowPlaylist both cope with that.
        /// </summary>
        private IMatchPlaylistViewModel m_currentPlaylistViewModel;

        private IQueryManager m_queryManager;

        public PlaylistListViewModel(IQueryManager queryManager, IPresenterItemCounterViewModel presenterItemCounterViewModel)
        {
            // Only the counter is checked. queryManager is stored as given and later handed to
            // each RemoteSortingViewModel.
            if (presenterItemCounterViewModel == null)
            {
                throw new ArgumentException("Cannot created a PlaylistListViewModel with null IPresenterItemCounterViewModel");
            }
            m_presenterItemCounterViewModel = presenterItemCounterViewModel;

            m_presenterContext = null;
            m_matchPlaylistViewModelList = new List<IMatchPlaylistViewModel>();
            m_currentPlaylistViewModel = null;

            m_queryManager = queryManager;
        }


#region IOrganizerModuleViewModel, IActivatableViewModel Members
        /// <summary>
        /// Organizer activation reaches the playlists only through
        /// ActivateCurrentPlaylistViewModel, which also deactivates the others.
        /// </summary>
        public override void Activate(bool isActive)
        {
            ActivateCurrentPlaylistViewModel(isActive);
        }
#endregion


#region IPlaylistListViewModel Members
        public List<IMatchPlaylistViewModel> MatchPlaylistViewModelList
        {
            get
            {
                return m_matchPlaylistViewModelList;
            }
        }

        public IMatchPlaylistViewModel CurrentMatchPlaylistViewModel
        {
            get
            {
                return m_currentPlaylistViewModel;
            }
            set
            {
                m_currentPlaylistViewModel = value;
                RaisePropertyChanged("CurrentMatchPlaylistViewModel");
            }
        }

        public bool IsCurrentMatchPlaylistViewModel(IMatchPlaylistViewModel currentMatchPlaylistViewModel)
        {
            // A null argument never matches, because having no current playlist yields false
            // first.
            return (m_currentPlaylistViewModel != null) && (m_currentPlaylistViewModel == currentMatchPlaylistViewModel);
        }

        public void ShowPlaylist(IMatchPlaylistViewModel matchPlaylistViewModel)
        {
            // Comparison is by reference, and only a view model held in this list can become
            // current. An unknown one is ignored and the current playlist stays as it was.
            foreach (IMatchPlaylistViewModel matchPlaylist in m_matchPlaylistViewModelList)
            {
                if (matchPlaylist == matchPlaylistViewModel)
                {
                    CurrentMatchPlaylistViewModel = matchPlaylist;
                    ActivateCurrentPlaylistViewModel(true);
                    break;
                }
            }
        }
#endregion

        /// <summary>
        /// Null until Init has stored a presenter context, and for a context without a playlist
        /// manager (the app's remote context has none).
        /// </summary>
        private Renmevik.Library.Base.PlaylistList PlaylistList
        {
            get
            {
                if (m_presenterContext == null)
                {
                    return null;
                }
                return m_presenterContext.PlaylistManager?.PlaylistList;
            }
        }

        public override void Init(OrganizerInitParams organizerInitParams)
        {
            // Both checks run before anything is stored, so a failed Init leaves the earlier state
            // untouched.
            if (organizerInitParams.PresenterContext == null)
            {
                throw new ArgumentNullException("Cannot Init with null PresenterContext in PlaylistListViewModel");
            }
            if (organizerInitParams.PresenterContext.PresenterItemRetrieverFactory == null)
            {
                throw new ArgumentNullException("Cannot Init with null PresenterItemRetrieverFactory in PlaylistListViewModel");
            }
            m_presenterContext = organizerInitParams.PresenterContext;

            // A context without a playlist manager gives null here. Init then builds no playlists
            // and selects no current one.
            PlaylistList playlistList = PlaylistList;
            if (playlistList != null)
            {
                for (int i = 0; i < playlistList.Count; ++i)
                {
                    IMatchPlaylistViewModel matchSmartPlaylistViewModel = new MatchSmartPlaylistViewModel(m_presenterItemCounterViewModel, playlistList[i]);

                    // IsFrozen is read from the new view model after it is constructed and copied
                    // into its paging model.
                    matchSmartPlaylistViewModel.PagingViewModel = new PagingViewModel(matchSmartPlaylistViewModel, PlaylistListViewModel.PRESENTERITEM_PER_PAGE_SMALL_LAYOUT)
                    {
                        IsFrozen = matchSmartPlaylistViewModel.IsFrozen,
                    };

                    // Create View Model for sorting
                    matchSmartPlaylistViewModel.SortingViewModel = new RemoteSortingViewModel(m_queryManager, matchSmartPlaylistViewModel);

                    matchSmartPlaylistViewModel.InitPresenterItemMatchListDataRetriever(
                        organizerInitParams.PresenterContext.PresenterItemRetrieverFactory.CreatePresenterItemMatchListDataRetriever());

                    // Every playlist receives the same presenter context as this list.
                    matchSmartPlaylistViewModel.InitPresenterContext(m_presenterContext);

                    m_matchPlaylistViewModelList.Add(matchSmartPlaylistViewModel);
                }
                // Runs after the loop so the first playlist, if any, becomes current; a current
                // choice made earlier is kept.
                InitDefaultCurrentPlaylist();
            }
        }

        private void InitDefaultCurrentPlaylist()
        {
            if ((m_matchPlaylistViewModelList.Count > 0) && (m_currentPlaylistViewModel == null))
            {
                CurrentMatchPlaylistViewModel = m_matchPlaylistViewModelList[0];
            }
        }

        private void ActivateCurrentPlaylistViewModel(bool isActive)
        {
            foreach (IMatchPlaylistViewModel matchPlaylistViewModel in m_matchPlaylistViewModelList)
            {
                // Null entries are skipped. Every non-current playlist is sent Activate(false) on
                // each call, even if it is already inactive.
                if ((matchPlaylistViewModel != null) && (matchPlaylistViewModel != CurrentMatchPlaylistViewModel))
                {
                    matchPlaylistViewModel.Activate(false);
                }
            }

            // With no current playlist, the activation request reaches no playlist at all.
            if (CurrentMatchPlaylistViewModel != null)
            {
                CurrentMatchPlaylistViewModel.Activate(isActive);
            }
        }

        #region IRefreshableViewModel Members

        /// <summary>
        /// Refresh is not offered for this list: CanRefresh is constant false and Refresh does
        /// nothing.
        /// </summary>
        public bool CanRefresh
        {
            get { return false; }
        }

        public void Refresh()
        {
        }

        #endregion
    }
}
