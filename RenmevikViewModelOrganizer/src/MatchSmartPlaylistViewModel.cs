/*
 * Presents one smart playlist as a pageable, read-only list of matches. The playlist object
 * supplies the name and the result cap, while the item list, paging and layout come from the
 * PresenterItemListerViewModel base. After construction the owner sets paging and sorting, then
 * calls InitPresenterContext, which installs a match strategy. DisplayContent later asks that
 * strategy to refresh the current page, clamped to the playlist's maximum result count. Navigation
 * helpers find the first, last and next match by comparing pool, collection and match ids. Remove,
 * delete, promote and unpromote commands are bound, but their can-execute checks report false, so
 * they stay disabled here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    public class MatchSmartPlaylistViewModel : PresenterItemListerViewModel, IMatchPlaylistViewModel
    {
        /// <summary>
        /// Passed to the strategy's Refresh by DisplayContent through
        /// GetSmartPlayListSearchContext; the constructor starts it as null.
        /// </summary>
        private SearchContext m_playlistSearchContext;

        /// <summary>
        /// Source playlist, never null after construction, so PlaylistName and the result cap in
        /// DisplayContent read it without checks.
        /// </summary>
        private SmartPlayList m_smartPlaylist;

        /// <summary>
        /// Backing field for IsCurrent; false until Activate is called with true.
        /// </summary>
        private bool m_isCurrent;

        public MatchSmartPlaylistViewModel(IPresenterItemCounterViewModel presenterItemCounterViewModel, SmartPlayList smartPlaylist)
            : base(presenterItemCounterViewModel)
        {
            // A null playlist is rejected up front because PlaylistName and DisplayContent
            // dereference it with no null check.
            if (smartPlaylist == null)
            {
                throw new ArgumentNullException("Cannot create MatchPlaylistViewModel with smartPlaylist.");
            }
            m_smartPlaylist = smartPlaylist;
            m_isCurrent = false;

            m_playlistSearchContext = null;

            // Bindings are registered once per instance, so each playlist view model carries its
            // own handlers for the four organizer commands.
            InitCommandBindings();
        }


#region IMatchPlaylistViewModel Members
        public string PlaylistName
        {
            get
            {
                return m_smartPlaylist.Name;
            }
        }

        public bool IsCurrent
        {
            get
            {
                return m_isCurrent;
            }
            private set
            {
                m_isCurrent = value;
                // The change notification lets bound views follow which playlist the owner has
                // activated.
                RaisePropertyChanged("IsCurrent");
            }
        }

        public int PresenterItemMatchCount
        {
            get
            {
                // No list yet counts as zero matches rather than failing.
                if (PresenterItemList == null)
                {
                    return 0;
                }
                return this.PresenterItemList.Count();
            }
        }

        public bool IsFirstPresenterItemMatch(DCPReference matchRef)
        {
            // Short-circuit order matters: the null and empty checks run before index 0 is read,
            // so an empty list returns false instead of throwing.
            return ((PresenterItemList != null) && (matchRef != null)
                && (PresenterItemList.Count() > 0) && ReferToSameMatch(PresenterItemList[0].ContentReference, matchRef));
        }

        public bool IsLastPresenterItemMatch(DCPReference matchRef)
        {
            // Same guards as above; the last item sits at Count() - 1, e.g. index 4 in a five-item
            // list.
            return ((PresenterItemList != null) && (matchRef != null) 
                && (PresenterItemList.Count() > 0) && ReferToSameMatch(PresenterItemList[PresenterItemList.Count() - 1].ContentReference, matchRef));
        }

        public IPresenterItemMatch GetFirstPresenterItemMatch()
        {
            if ((PresenterItemList != null) 
                && (PresenterItemList.Count() > 0))
            {
                // The as cast yields null for an item that does not implement IPresenterItemMatch,
                // so callers must handle null even for a non-empty list.
                return this.PresenterItemList[0] as IPresenterItemMatch;
            }

            return null;
        }

        public IPresenterItemMatch GetNextPresenterItemMatch(DCPReference matchRef)
        {
            if ((PresenterItemList != null) && (matchRef != null))
            {
                // Linear scan for the first item whose reference names the same pool, collection
                // and match; with duplicates, the item after the earliest hit is returned.
                for (int i = 0; i < this.PresenterItemList.Count(); ++i)
                {
                    if (ReferToSameMatch(PresenterItemList[i].ContentReference, matchRef))
                    {
                        // With three items and a hit at index 2, the test 3 > 3 is false, so the
                        // loop breaks and null is returned because the last match has no
                        // successor. A reference that is never found also ends in null.
                        if (this.PresenterItemList.Count() > (i + 1))
                        {
                            return this.PresenterItemList[i + 1] as IPresenterItemMatch;
                        }
                        break;
                    }
                }
            }

            return null;
        }

        #endregion

        private SearchContext GetSmartPlayListSearchContext()
        {
            return m_playlistSearchContext;
        }

        #region IMatchPlaylistViewModel Members

        public void InitPresenterItemMatchListDataRetriever(IPresenterItemMatchListDataRetriever presenterItemMatchListDataRetriever)
        {
        }

        public void InitPresenterItemMatchListDataUpdater(IPresenterItemMatchListDataUpdater presenterItemMatchListDataUpdater)
        {
        }
        #endregion

        // RemoveFromCollection
        public ICommand RemoveFromCollectionCommand
        {
            get
            {
                return OrganizerCommands.RemoveFromCollectionCommand;
            }
        }

        /// <summary>
        /// Marking the routed event handled stops it from being routed on to other bindings for the
        /// same command.
        /// </summary>
        private void RemoveFromCollection_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            this.RemoveFromCollection();
            e.Handled = true;
        }

        private void RemoveFromCollection_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanRemoveFromCollection is constant false, so this command never enables for a smart
            // playlist.
            e.CanExecute = this.CanRemoveFromCollection;
        }

        public bool CanRemoveFromCollection
        {
            get
            {
                return false;
            }
        }

        public void RemoveFromCollection()
        {
            return;
        }

        // DeleteFromPool
        public ICommand DeleteFromPoolCommand
        {
            get
            {
                return OrganizerCommands.DeleteFromPoolCommand;
            }
        }

        private void DeleteFromPool_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            this.DeleteFromPool();
            e.Handled = true;
        }

        private void DeleteFromPool_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Uses the parameterless overload, which reports false like the list overload below.
            e.CanExecute = this.CanDeleteFromPool();
        }

        public bool CanDeleteFromPool()
        {
            return false;
        }

        public bool CanDeleteFromPool(List<IPresenterItemMatch> presenterItemMatchList)
        {
            return false;
        }

        public void DeleteFromPool()
        {
            return;
        }

        public void DeleteFromPool(List<IPresenterItemMatch> presenterItemMatchList)
        {
            return;
        }

        // Promote
        public ICommand PromoteCommand
        {
            get
            {
                return PresenterCommands.PromoteCommand;
            }
        }

        private void Promote_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            this.Promote();
            e.Handled = true;
        }

        private void Promote_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.CanPromote;
        }

        public bool CanPromote
        {
            get
            {
                return false;
            }
        }

        public void Promote()
        {
            return;
        }

        // Unpromote
        public ICommand UnpromoteCommand
        {
            get
            {
                return PresenterCommands.UnpromoteCommand;
            }
        }

        private void Unpromote_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            this.Unpromote();
            e.Handled = true;
        }

        private void Unpromote_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.CanUnpromote;
        }

        public bool CanUnpromote
        {
            get
            {
                return false;
            }
        }

        public void Unpromote()
        {
            return; 
        }


        /// <summary>
        /// These Show flags and ShowSorting report false, so views bound to them hide the promote,
        /// delete and remove tools and the sorting controls.
        /// </summary>
        public bool ShowPromoteTool
        {
            get
            {
                return false;
            }
        }

        public bool ShowDeleteFromPoolTool
        {
            get
            {
                return false;
            }
        }

        public bool ShowRemoveFromCollectionTool
        {
            get
            {
                return false;
            }
        }

        public override bool ShowSorting
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Compares the three id parts rather than object identity, so two distinct reference
        /// objects for the same match are equal. If either reference is null the answer is false,
        /// even when both are null.
        /// </summary>
        private bool ReferToSameMatch(DCPReference matchRef1, DCPReference matchRef2)
        {
            return (matchRef1 != null) && (matchRef2 != null)
                        && (matchRef1.PoolId == matchRef2.PoolId)
                        && (matchRef1.CollectionId == matchRef2.CollectionId)
                        && (matchRef1.MatchId == matchRef2.MatchId);
        }

        public override void Activate(bool isActive)
        {
            // IsCurrent mirrors the activation state, so only an activated playlist reports itself
            // as current.
            IsCurrent = isActive;
            base.Activate(isActive);
        }

        public override void InitPresenterContext(IPresenterContext presenterContext)
        {
            // The base is initialized with the context before the match strategy built from that
            // same context is applied.
            base.InitPresenterContext(presenterContext);

            IPresenterItemListerStrategy strategy = new PresenterItemListerMatchStrategy(this, presenterContext);
            ApplyStrategy(strategy);

            // ConfigDefaultPresenterItemLayoutFlags reads ContentListLayout, so the MiniList
            // layout is requested before it runs. In MiniList the flags become Normal plus
            // IconShowsMatchThumbnail.
            DisplayContentListLayout(ContentListLayoutEnum.MiniList);

            ConfigDefaultPresenterItemLayoutFlags();
        }

        public override void DisplayContent()
        {
            // Nothing is fetched until InitPresenterContext has applied a strategy and the view
            // model is activated, so calling DisplayContent before either does nothing.
            if (m_strategy == null || !this.IsActivated)
            {
                return;
            }

            // This dereference chain expects InitPresenterContext to have supplied a context whose
            // search context carries a navigation context.
            m_presenterItemCounterViewModel.HideNavigationPathPresenterItemCountIfDoesNotMatch(
                this.m_presenterContext.SearchContext.NavigationContext.NavigationPath, this.m_presenterContext.DocumentIsTarget);

            // The managers are copied onto the strategy on every display, so it always uses the
            // ones the presenter context currently holds.
            m_strategy.SessionManager = m_presenterContext.SessionManager;
            m_strategy.LocationManager = m_presenterContext.LocationManager;
            m_strategy.StartIndex = this.PagingViewModel.GetNextStartItemIndex();
            m_strategy.EndIndex = this.PagingViewModel.GetNextEndItemIndex();

            // The end index is capped at the playlist's last allowed position. For example, a page
            // ending at 99 with MaxResultItemCount 50 gives EndIndex 49, so results past the
            // fiftieth are not requested.
            m_strategy.EndIndex = System.Math.Min(m_strategy.EndIndex, m_smartPlaylist.MaxResultItemCount - 1);


            // Refresh receives the stored playlist search context.
            m_strategy.Refresh(GetSmartPlayListSearchContext());
        }

        private void ConfigDefaultPresenterItemLayoutFlags()
        {
            PresenterItemLayoutEnum presenterItemLayoutFlags = PresenterItemLayoutEnum.Normal;

            if (this.ContentListLayout == ContentListLayoutEnum.MiniList)
            {
                    presenterItemLayoutFlags = presenterItemLayoutFlags |
                        PresenterItemLayoutEnum.IconShowsMatchThumbnail;
            }

            m_defaultPresenterItemLayoutFlags = presenterItemLayoutFlags;
        }

        /// <summary>
        /// Called from the constructor; each binding ties a shared command object to this
        /// instance's execute and can-execute handlers.
        /// </summary>
        private void InitCommandBindings()
        {
            AddLocalCommandBinding(DeleteFromPoolCommand, DeleteFromPool_Execute, DeleteFromPool_CanExecute);
            AddLocalCommandBinding(RemoveFromCollectionCommand, RemoveFromCollection_Execute, RemoveFromCollection_CanExecute);
            AddLocalCommandBinding(PromoteCommand, Promote_Execute, Promote_CanExecute);
            AddLocalCommandBinding(UnpromoteCommand, Unpromote_Execute, Unpromote_CanExecute);
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the inherited
        /// CanDisplayContentListLayout, so calls made through IContentListerLayoutViewModel get the
        /// base answer.
        /// </summary>
        bool IContentListerLayoutViewModel.CanDisplayContentListLayout(ContentListLayoutEnum contentListLayout)
        {
            return CanDisplayContentListLayout(contentListLayout);
        }

    }
}
