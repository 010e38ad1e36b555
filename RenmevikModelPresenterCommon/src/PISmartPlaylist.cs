using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebSession;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// A playlist of the results of a search in a channel (in one of its collections when the
    /// collection id is not 0): segments, or, when documents are the target, the segments of the
    /// matches found. It holds a window of the results, from a start index, and grows page by page
    /// (ItemsPerPage results a page) at its end, at its start, or with the first page (Current);
    /// each segment becomes a section of its scene holding one sector. The number of results is
    /// the one given, then the one each page answers.
    /// </summary>
    public class PISmartPlaylist : PIPlaylistBase, ISmartPlaylist
    {
        public const int DefaultItemsPerPage = 20;

        #region Fields
        protected bool m_documentIsTarget;
        protected long m_channelId;
        protected long m_collectionId;
        protected SearchContext m_searchContext;
        private int m_itemsPerPage = DefaultItemsPerPage;
        /// <summary>The number of results of the search; -1 while unknown.</summary>
        private long m_totalItemsCount = -1;
        /// <summary>The index of the first result the playlist holds, and of the one after its last.</summary>
        private long m_firstIndex;
        private long m_endIndex;
        private bool m_isAddingItems;
        private bool m_notifyGrown = true;
        /// <summary>The number of results of the grow under way.</summary>
        private int m_pendingResultCount;
        #endregion

        #region Constructors
        /// <summary>
        /// A saved smart playlist (of segments): the derived playlist gives its search.
        /// </summary>
        public PISmartPlaylist(PlayListBasicInfo playlistBasicInfo)
            : base(playlistBasicInfo)
        {
        }

        public PISmartPlaylist(bool documentIsTarget, long channelId, long collectionId, SearchContext searchContext, int contentStartIndex, int totalItemsCount)
            : base(new PlayListBasicInfo { Kind = PlayListBasicInfo.KindEnum.smart })
        {
            m_documentIsTarget = documentIsTarget;
            m_channelId = channelId;
            m_collectionId = collectionId;
            m_searchContext = searchContext;
            m_firstIndex = m_endIndex = contentStartIndex;
            m_totalItemsCount = totalItemsCount;
        }
        #endregion

        /// <summary>
        /// The search the playlist shows; null while a saved playlist's is not retrieved.
        /// </summary>
        public SearchContext SearchContext
        {
            get { return m_searchContext; }
        }

        #region ISmartPlaylist Members
        public bool IsGrowable
        {
            get { return m_totalItemsCount < 0 || m_firstIndex > 0 || m_endIndex < m_totalItemsCount; }
        }

        public bool IsAddingItems
        {
            get { return m_isAddingItems; }
        }

        public int ItemsPerPage
        {
            get { return m_itemsPerPage; }
            set { m_itemsPerPage = value; }
        }

        public override long TotalItemsCount
        {
            get { return m_totalItemsCount < 0 ? SectorCount : m_totalItemsCount; }
        }

        /// <summary>
        /// One grow at a time: at the start while results precede the window, at the end while
        /// results follow it (or their number is unknown), the first page while it is empty.
        /// </summary>
        public bool CanGrow(PlaylistGrowPosition growPosition)
        {
            if (m_isGrowing)
            {
                return false;
            }
            switch (growPosition)
            {
                case PlaylistGrowPosition.Start:
                    return m_firstIndex > 0;
                case PlaylistGrowPosition.End:
                    return m_totalItemsCount < 0 || m_endIndex < m_totalItemsCount;
                case PlaylistGrowPosition.Current:
                    return m_playlistSections.Count == 0;
                default:
                    return false;
            }
        }

        public void GrowAsync(PlaylistGrowPosition growPosition)
        {
            if (!CanGrow(growPosition))
            {
                return;
            }
            m_isGrowing = true;
            m_growPosition = growPosition;
            RetrieveNextItemPageAsync(growPosition);
        }

        /// <summary>
        /// Adds results already retrieved (segments, or matches when documents are the target) at
        /// the grow position (Current: at the end), after clearing the playlist when asked; Grown
        /// is raised only when notify is set.
        /// </summary>
        public void AddPresenterItems(IList<IPresenterItem> presenterItems, PlaylistGrowPosition growPosition, bool clear, bool notify)
        {
            if (clear)
            {
                while (m_playlistSections.Count > 0)
                {
                    RemoveChild(m_playlistSections[m_playlistSections.Count - 1]);
                }
                m_endIndex = m_firstIndex;
            }
            m_isAddingItems = true;
            m_notifyGrown = notify;
            m_isGrowing = true;
            m_growPosition = growPosition;
            AddResults(presenterItems.ToList(), growPosition);
        }
        #endregion

        #region Pages
        /// <summary>
        /// Retrieves the page of results before the window (Start) or after it, then adds them.
        /// </summary>
        protected virtual void RetrieveNextItemPageAsync(PlaylistGrowPosition growPosition)
        {
            long startIndex = growPosition == PlaylistGrowPosition.Start ? System.Math.Max(0, m_firstIndex - m_itemsPerPage) : m_endIndex;
            long endIndex = growPosition == PlaylistGrowPosition.Start ? m_firstIndex - 1 : m_endIndex + m_itemsPerPage - 1;
            string securityToken = PresenterContext.SessionManager.SecurityToken;
            WebServiceClient service = WebServiceClient.Create();
            if (m_documentIsTarget)
            {
                service.GetMatchInfoListPageCompleted += OnMatchPageCompleted;
                service.GetMatchInfoListPageAsync(m_channelId, m_collectionId, m_searchContext, startIndex, endIndex, securityToken, growPosition);
            }
            else
            {
                service.GetChannelSegmentInfoListPageCompleted += OnSegmentPageCompleted;
                service.GetChannelSegmentInfoListPageAsync(m_channelId, m_collectionId, m_searchContext, startIndex, endIndex, securityToken, growPosition);
            }
        }

        private void OnSegmentPageCompleted(object sender, AsyncCompletedEventArgs<SegmentSearchInfoListPage> e)
        {
            if (e.Error != null || e.Result == null)
            {
                NotifyGrowFailed();
                return;
            }
            m_totalItemsCount = e.Result.TotalSegmentCount;
            List<IPresenterItem> segments = CommonPresenterDataGlobalCache.UpdateOrCreatePresenterItemSegmentList(e.Result.SegmentList, m_channelId).Cast<IPresenterItem>().ToList();
            AddResults(segments, (PlaylistGrowPosition)e.UserState);
        }

        private void OnMatchPageCompleted(object sender, AsyncCompletedEventArgs<MatchBasicListPage> e)
        {
            if (e.Error != null || e.Result == null)
            {
                NotifyGrowFailed();
                return;
            }
            m_totalItemsCount = e.Result.TotalMatchCount;
            List<IPresenterItem> matches = CommonPresenterDataGlobalCache.UpdateOrCreatePresenterItemMatchList(e.Result.MatchList).Cast<IPresenterItem>().ToList();
            AddResults(matches, (PlaylistGrowPosition)e.UserState);
        }

        /// <summary>
        /// Adds the results' segments (a match's once it is loaded with its scenes and segments);
        /// the window moves over the results when they are added.
        /// </summary>
        private void AddResults(List<IPresenterItem> results, PlaylistGrowPosition growPosition)
        {
            m_pendingResultCount = results.Count;
            List<IPresenterItemMatch> matches = results.OfType<IPresenterItemMatch>().ToList();
            if (matches.Count == 0)
            {
                RetrieveMissingSceneAndSegmentInfosAndAddPresenterItemList(results, growPosition, true, true);
                return;
            }

            GlobalCacheManager cacheManager = (GlobalCacheManager)PresenterContext.GlobalCacheManager;
            object loadState = new object();
            int pending = matches.Count;
            bool failed = false;
            MatchLoadedHandler loaded = null;
            MatchLoadErrorHandler loadError = null;
            Action<bool> matchDone = ok =>
            {
                lock (loadState)
                {
                    failed |= !ok;
                    if (--pending > 0)
                    {
                        return;
                    }
                }
                cacheManager.MatchLoaded -= loaded;
                cacheManager.MatchLoadError -= loadError;
                if (failed)
                {
                    NotifyGrowFailed();
                    return;
                }
                List<IPresenterItem> segments = matches
                    .SelectMany(match => match.SectionList.OfType<IPresenterItemScene>())
                    .SelectMany(scene => scene.SegmentList).Cast<IPresenterItem>().ToList();
                RetrieveMissingSceneAndSegmentInfosAndAddPresenterItemList(segments, growPosition, true, true);
            };
            loaded = (match, userState) => { if (userState == loadState) matchDone(true); };
            loadError = (match, userState, exception) => { if (userState == loadState) matchDone(false); };
            cacheManager.MatchLoaded += loaded;
            cacheManager.MatchLoadError += loadError;
            foreach (IPresenterItemMatch match in matches)
            {
                cacheManager.LoadMatch(match.ContentReference, loadState);
            }
        }

        private ICommonPresenterDataGlobalCache CommonPresenterDataGlobalCache
        {
            get { return PresenterContext.GlobalCacheManager.PresenterDataGlobalCache; }
        }
        #endregion

        #region PIPlaylistBase Members
        public override object Clone()
        {
            throw new NotSupportedException("A smart playlist is not copied.");
        }

        public override KeywordList KeywordList
        {
            get { return null; }
            set { throw new NotSupportedException("A smart playlist has no keywords."); }
        }

        public override bool IsKeywordListNull
        {
            get { return true; }
        }

        public override ReadOnlyObservableCollection<IPresenterItemSection> SectionList
        {
            get { return m_readOnlySections; }
        }

        public override int SectorCount
        {
            get { return m_playlistSections.Sum(section => section.PlaylistSectorList.Count); }
        }

        public override bool AreAllSegmentKeywordsRetrieved
        {
            get { return m_sceneInfosRetrieved && m_segmentInfosRetrieved; }
        }

        public override event PlaylistGrownHandler Grown;
        public override event PlaylistGrowFailedHandler GrowFailed;

        /// <summary>
        /// The results of a search are not edited: only the playlist's own sections change, never
        /// the server's.
        /// </summary>
        public override void AddChild(IPresenterItem item, bool updateDB)
        {
            if (updateDB)
            {
                throw new NotSupportedException("A smart playlist's content is its search's.");
            }
            AddChild(item);
        }

        public override bool RemoveChild(IPresenterItem item, bool updateDB)
        {
            if (updateDB)
            {
                throw new NotSupportedException("A smart playlist's content is its search's.");
            }
            return RemoveChild(item);
        }

        public override bool MoveChild(IPresenterItem item, int newIndex, bool updateDB)
        {
            if (updateDB)
            {
                throw new NotSupportedException("A smart playlist's content is its search's.");
            }
            return MoveChild(item, newIndex);
        }

        /// <summary>
        /// A section (of the segment's scene) with one sector per segment, before the sections
        /// held (Start) or after them; the window moves over the grow's results and the sectors are
        /// numbered in the playlist's order.
        /// </summary>
        protected override void AddPresenterItemList(List<IPresenterItem> presenterItemList, PlaylistGrowPosition growPosition, List<IPlaylistSection> newPlaylistSections)
        {
            IPresenterItemExtensionFactory extensionFactory = PresenterContext.GlobalCacheManager.PresenterItemFactory.PresenterItemExtensionFactory;
            int index = growPosition == PlaylistGrowPosition.Start ? 0 : m_playlistSections.Count;
            foreach (IPresenterItemSegment segment in presenterItemList.OfType<IPresenterItemSegment>())
            {
                PIPlaylistSection section = new PIPlaylistSection(segment.Id, segment.ParentScene) { PresenterContext = PresenterContext };
                PIPlaylistSector sector = new PIPlaylistSector(m_nextPlaylistSectorId--, segment) { PresenterContext = PresenterContext };
                if (extensionFactory != null)
                {
                    section.Extension = extensionFactory.CreateExtension(section);
                    sector.Extension = extensionFactory.CreateExtension(sector);
                }
                section.Parent = this;
                m_playlistSections.Insert(index, section);
                m_sections.Insert(index, section);
                NotifyPresenterItemAdded(section);
                section.AddChild(sector);
                newPlaylistSections.Add(section);
                index++;
            }
            if (growPosition == PlaylistGrowPosition.Start)
            {
                m_firstIndex -= m_pendingResultCount;
            }
            else
            {
                m_endIndex += m_pendingResultCount;
            }
            m_pendingResultCount = 0;
            for (int i = 0; i < m_playlistSections.Count; ++i)
            {
                foreach (IPlaylistSector playlistSector in m_playlistSections[i].PlaylistSectorList)
                {
                    playlistSector.IndexInParentPlaylist = i;
                }
            }
        }

        protected override void NotifyGrown(IPlaylistBase sender, List<IPlaylistSection> newPlaylistSections, PlaylistGrowPosition growPosition)
        {
            // The grow flags are cleared before the handlers run, so a handler may grow again.
            bool notify = m_notifyGrown;
            m_isGrowing = false;
            m_isAddingItems = false;
            m_notifyGrown = true;
            m_growPosition = PlaylistGrowPosition.Unknown;
            if (notify && Grown != null)
            {
                Grown(this, newPlaylistSections, growPosition);
            }
            RaisePropertyChanged("SectorCount");
            RaisePropertyChanged("TotalItemsCount");
        }

        protected override void NotifyGrowFailed()
        {
            m_isGrowing = false;
            m_isAddingItems = false;
            m_notifyGrown = true;
            m_growPosition = PlaylistGrowPosition.Unknown;
            if (GrowFailed != null)
            {
                GrowFailed(this);
            }
        }

        /// <summary>
        /// The search's segments exist on the server: nothing to check once their matches are
        /// loaded.
        /// </summary>
        protected override void DoMatchListLoaded(List<IPresenterItemMatch> piMatchList)
        {
        }
        #endregion
    }
}
