/*
 * Keeps a playlist's sections in two parallel collections, one typed as playlist sections and one
 * as plain sections, each with a read-only view built in the constructor. AddChild, RemoveChild
 * and MoveChild change both at the same index, so the two stay alike. Timing, thumbnail and
 * playability are derived from the sections. A grow is a chain of callbacks: load every match of
 * the new segments, then the scene list if asked, then let the derived playlist add the items and
 * notify. Each step waits on GlobalCacheManager events filtered by a private user-state object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// A playlist of segments of the server, in sections (one per playlist item) that hold its
    /// sectors. It grows as the derived playlist retrieves its items: the segments' matches are
    /// loaded (with their scenes, so each segment has its scene), then, when asked, the scenes'
    /// and segments' extended data; then the derived playlist adds its sections
    /// (AddPresenterItemList) and tells it has grown (NotifyGrown), or that growing failed.
    /// </summary>
    public abstract class PIPlaylistBase : PIBase, IPlaylistBase
    {
        #region Fields
        protected PlayListBasicInfo m_playlistBasicInfo;
        /// <summary>
        /// Parallel to m_sections: same items in the same order, so an index found in one is valid
        /// in the other.
        /// </summary>
        protected ObservableCollection<IPlaylistSection> m_playlistSections = new ObservableCollection<IPlaylistSection>();
        protected ObservableCollection<IPresenterItemSection> m_sections = new ObservableCollection<IPresenterItemSection>();
        /// <summary>
        /// Read-only views over the two collections; they follow every change, so they are created
        /// only once.
        /// </summary>
        protected ReadOnlyObservableCollection<IPlaylistSection> m_readOnlyPlaylistSections;
        protected ReadOnlyObservableCollection<IPresenterItemSection> m_readOnlySections;
        protected List<IPresenterItem> m_presenterItemList;
        /// <summary>
        /// Set when a grow starts; State answers Loading while it is set.
        /// </summary>
        protected bool m_isGrowing;
        protected PlaylistGrowPosition m_growPosition = PlaylistGrowPosition.Unknown;
        protected long m_nextPlaylistSectorId = -1;
        /// <summary>
        /// Set by a finished grow that asked for scene infos, and not cleared by a later grow that
        /// did not.
        /// </summary>
        protected bool m_sceneInfosRetrieved;
        protected bool m_segmentInfosRetrieved;
        private DateTime m_modifiedDate;
        private Renmevik.Model.Drawing.IDocument m_drawingDocument;
        #endregion

        protected PIPlaylistBase(PlayListBasicInfo playlistBasicInfo)
        {
            m_playlistBasicInfo = playlistBasicInfo;
            m_readOnlyPlaylistSections = new ReadOnlyObservableCollection<IPlaylistSection>(m_playlistSections);
            m_readOnlySections = new ReadOnlyObservableCollection<IPresenterItemSection>(m_sections);
        }

        #region Members the derived playlist gives
        public abstract object Clone();
        public abstract KeywordList KeywordList { get; set; }
        public abstract bool IsKeywordListNull { get; }
        public abstract ReadOnlyObservableCollection<IPresenterItemSection> SectionList { get; }
        public abstract int SectorCount { get; }
        public abstract bool AreAllSegmentKeywordsRetrieved { get; }
        public abstract event PlaylistGrownHandler Grown;
        public abstract event PlaylistGrowFailedHandler GrowFailed;
        public abstract void AddChild(IPresenterItem item, bool updateDB);
        public abstract bool RemoveChild(IPresenterItem item, bool updateDB);
        public abstract bool MoveChild(IPresenterItem item, int newIndex, bool updateDB);
        protected abstract void AddPresenterItemList(List<IPresenterItem> presenterItemList, PlaylistGrowPosition growPosition, List<IPlaylistSection> newPlaylistSections);
        protected abstract void NotifyGrown(IPlaylistBase sender, List<IPlaylistSection> newPlaylistSections, PlaylistGrowPosition growPosition);
        protected abstract void NotifyGrowFailed();
        protected abstract void DoMatchListLoaded(List<IPresenterItemMatch> piMatchList);
        #endregion

        #region IPresenterItem Members
        public long Id
        {
            get { return m_playlistBasicInfo == null ? 0 : m_playlistBasicInfo.Id; }
        }

        public string Name
        {
            get { return m_playlistBasicInfo == null ? null : m_playlistBasicInfo.Name; }
            set
            {
                if (m_playlistBasicInfo != null && m_playlistBasicInfo.Name != value)
                {
                    m_playlistBasicInfo.Name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        public string Description { get; set; }

        public PresenterItemStateEnum State
        {
            get { return m_isGrowing ? PresenterItemStateEnum.Loading : PresenterItemStateEnum.Loaded; }
        }

        public string Thumbnail
        {
            get { return m_playlistSections.Count == 0 ? null : m_playlistSections[0].Thumbnail; }
        }

        public DateTime CreatedDate
        {
            get { return ModifiedDate; }
        }

        public DateTime ModifiedDate
        {
            // An unset date (default DateTime) falls back to the summary's date; once set, the own
            // value wins, even with no summary.
            get { return m_modifiedDate == default && m_playlistBasicInfo != null ? m_playlistBasicInfo.ModifiedDate : m_modifiedDate; }
            set { m_modifiedDate = value; }
        }

        public bool IsPlayable
        {
            get { return m_playlistSections.Any(s => s.IsPlayable); }
        }

        public override int GetChildCount()
        {
            return m_playlistSections.Count;
        }

        public override IPresenterItem GetChild(int index)
        {
            return m_playlistSections[index];
        }
        #endregion

        #region IPresenterItemDocument Members
        public ReadOnlyObservableCollection<IPlaylistSection> PlaylistSectionList
        {
            get { return m_readOnlyPlaylistSections; }
        }

        public long Start
        {
            get { return 0; }
        }

        public long End
        {
            // Sections are laid end to end from 0: sections with cues 100 to 400 and 0 to 250 give
            // End 550.
            get { return m_playlistSections.Sum(s => s.CueOut - s.CueIn); }
        }

        public bool IsMedialess
        {
            get { return m_playlistSections.Count == 0; }
        }

        /// <summary>
        /// A playlist's drawings are its segments'; it has none of its own unless one is given it.
        /// </summary>
        public Renmevik.Model.Drawing.IDocument DrawingDocument
        {
            get { return m_drawingDocument; }
            set
            {
                if (m_drawingDocument != value)
                {
                    m_drawingDocument = value;
                    RaisePropertyChanged("DrawingDocument");
                }
            }
        }

        /// <summary>
        /// The number of items of the playlist (the summary's until its items are loaded).
        /// </summary>
        public virtual long TotalItemsCount
        {
            // Example: a summary of 40 items with no sectors yet gives 40; once 5 sectors are
            // loaded, it gives 5.
            get { return SectorCount == 0 && m_playlistBasicInfo != null ? m_playlistBasicInfo.ItemCount : SectorCount; }
        }

        public void AddChild(IPresenterItem item)
        {
            IPlaylistSection section = item as IPlaylistSection;
            if (section == null)
            {
                throw new PresenterModelException("PIPlaylistBase.AddChild: IPlaylistSection expected");
            }
            // The parent is set before the add, so collection-change handlers already see it.
            // There is no duplicate check: adding a section twice lists it twice.
            item.Parent = this;
            m_playlistSections.Add(section);
            m_sections.Add(section);
            NotifyPresenterItemAdded(item);
        }

        public bool RemoveChild(IPresenterItem item)
        {
            IPlaylistSection section = item as IPlaylistSection;
            // A null or non-section item finds no index through the as-cast, and the method
            // returns false; only the first occurrence is removed.
            int index = m_playlistSections.IndexOf(section);
            if (index < 0)
            {
                return false;
            }
            m_playlistSections.RemoveAt(index);
            m_sections.RemoveAt(index);
            item.Parent = null;
            // The old index goes with the notification, since the item no longer has one.
            NotifyPresenterItemRemoved(item, index);
            return true;
        }

        public bool MoveChild(IPresenterItem item, int newIndex)
        {
            IPlaylistSection section = item as IPlaylistSection;
            int oldIndex = m_playlistSections.IndexOf(section);
            // newIndex must be a current position: with sections A, B, C, moving A to 2 gives B,
            // C, A, while 3 is refused.
            if (oldIndex < 0 || newIndex < 0 || newIndex >= m_playlistSections.Count)
            {
                return false;
            }
            m_playlistSections.Move(oldIndex, newIndex);
            m_sections.Move(oldIndex, newIndex);
            NotifyPresenterItemMoved(item, oldIndex, newIndex);
            return true;
        }

        public IPresenterItemSector FindPlaylistSectorFromContentReference(DCPReference contentReference)
        {
            // Searches the sectors section by section in order and returns the first match, or
            // null; the static Equals copes with a null reference on either side.
            return AllSectors().FirstOrDefault(s => s.PresenterItem != null && Equals(s.PresenterItem.ContentReference, contentReference));
        }

        public IPresenterItemSector FindPlaylistSectorFromPresenterItem(IPresenterItem presenterItem)
        {
            // Matches by reference identity, not by content reference.
            return AllSectors().FirstOrDefault(s => s.PresenterItem == presenterItem);
        }

        private IEnumerable<IPlaylistSector> AllSectors()
        {
            return m_playlistSections.SelectMany(section => section.PlaylistSectorList);
        }
        #endregion

        #region Grow
        /// <summary>
        /// Loads what the items (segments) of a grow lack, then adds them: the matches of the
        /// segments, with their scenes; then, when asked, the scenes' and the segments' data.
        /// </summary>
        protected void RetrieveMissingSceneAndSegmentInfosAndAddPresenterItemList(List<IPresenterItem> presenterItemList, PlaylistGrowPosition growPosition, bool retrieveSceneInfos, bool retrieveSegmentInfos)
        {
            // Set first, so State reports Loading during every step below.
            m_isGrowing = true;
            // The events used below are the concrete GlobalCacheManager's, so the context's
            // manager must be one.
            GlobalCacheManager cacheManager = PresenterContext.GlobalCacheManager as GlobalCacheManager;
            List<IPresenterItemSegment> segments = presenterItemList.OfType<IPresenterItemSegment>().ToList();
            // Several segments of one match need one load: five segments from two matches give two
            // references and pending 2.
            List<DCPReference> matchReferences = segments.Select(s => s.ContentReference.MatchOf()).Distinct().ToList();
            List<IPresenterItemMatch> matches = new List<IPresenterItemMatch>();
            // A fresh object per grow, passed as the user state, lets the handlers ignore the
            // events of other callers and of other grows.
            object growState = new object();
            int pending = matchReferences.Count;
            bool failed = false;

            // Declared before matchDone so its closure can call it; it is assigned below before
            // any load starts.
            Action loadInfos = null;
            Action finish = () =>
            {
                m_sceneInfosRetrieved = m_sceneInfosRetrieved || retrieveSceneInfos;
                m_segmentInfosRetrieved = m_segmentInfosRetrieved || retrieveSegmentInfos;
                List<IPlaylistSection> newPlaylistSections = new List<IPlaylistSection>();
                // AddPresenterItemList fills the list it is given, and that list is what
                // NotifyGrown passes on.
                AddPresenterItemList(presenterItemList, growPosition, newPlaylistSections);
                NotifyGrown(this, newPlaylistSections, growPosition);
            };
            // Declared null first so matchDone can unsubscribe them once the last load reports.
            MatchLoadedHandler matchLoaded = null;
            MatchLoadErrorHandler matchLoadError = null;
            Action<bool> matchDone = ok =>
            {
                // The lock makes the decrement and the failure flag one step: only the callback
                // that takes pending to 0 goes on.
                lock (growState)
                {
                    failed |= !ok;
                    if (--pending > 0)
                    {
                        return;
                    }
                }
                cacheManager.MatchLoaded -= matchLoaded;
                cacheManager.MatchLoadError -= matchLoadError;
                // One failed match fails the whole grow: with two matches, an error and then a
                // load end in NotifyGrowFailed, and nothing is added.
                if (failed)
                {
                    NotifyGrowFailed();
                    return;
                }
                // The derived playlist handles the matches before the scene step; the list holds
                // only the matches that loaded.
                DoMatchListLoaded(matches);
                loadInfos();
            };
            matchLoaded = (match, userState) =>
            {
                if (userState == growState)
                {
                    lock (growState)
                    {
                        // Added under the same lock that guards the counters.
                        matches.Add(match);
                    }
                    matchDone(true);
                }
            };
            matchLoadError = (match, userState, exception) =>
            {
                if (userState == growState)
                {
                    // An error counts toward pending like a load, so the grow reaches its end once
                    // every match has reported.
                    matchDone(false);
                }
            };
            loadInfos = () =>
            {
                // Takes only scenes that are WebPresenter.PIScene, each once; none are taken when
                // scene infos are not asked for.
                List<WebPresenter.PIScene> scenes = retrieveSceneInfos
                    ? segments.Select(s => s.ParentScene).OfType<WebPresenter.PIScene>().Distinct().ToList()
                    : new List<WebPresenter.PIScene>();
                if (scenes.Count == 0)
                {
                    // With nothing to load, the items are added at once.
                    finish();
                    return;
                }
                SceneListLoadedHandler scenesLoaded = null;
                SceneListLoadErrorHandler scenesLoadError = null;
                scenesLoaded = (sceneList, userState) =>
                {
                    if (userState != growState)
                    {
                        return;
                    }
                    // Both scene handlers remove each other before going on, so a grow reacts to
                    // its scene list only once.
                    cacheManager.SceneListLoaded -= scenesLoaded;
                    cacheManager.SceneListLoadError -= scenesLoadError;
                    finish();
                };
                scenesLoadError = (sender, userState, exception) =>
                {
                    if (userState != growState)
                    {
                        return;
                    }
                    cacheManager.SceneListLoaded -= scenesLoaded;
                    cacheManager.SceneListLoadError -= scenesLoadError;
                    NotifyGrowFailed();
                };
                cacheManager.SceneListLoaded += scenesLoaded;
                cacheManager.SceneListLoadError += scenesLoadError;
                // The handlers are subscribed before the load, as the derived manager may report
                // before LoadSceneList returns.
                cacheManager.LoadSceneList(scenes, growState);
            };

            // With no segments, no match events would ever come to count pending down, so the grow
            // goes straight to the scene step.
            if (pending == 0)
            {
                DoMatchListLoaded(matches);
                loadInfos();
                return;
            }
            // Subscribed before the loads because LoadMatch can raise MatchLoadError before it
            // returns.
            cacheManager.MatchLoaded += matchLoaded;
            cacheManager.MatchLoadError += matchLoadError;
            foreach (DCPReference matchReference in matchReferences)
            {
                cacheManager.LoadMatch(matchReference, growState);
            }
        }
        #endregion
    }
}
