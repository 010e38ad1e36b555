/*
 * Presents one stored playlist as a list of playlist sections, each holding one sector, built from
 * item records fetched from a web service. Reading SectionList starts the load:
 * GetPlaylistSections asks for the item list, and its completion handler works out which items are
 * new compared with a previously held snapshot and then asks for segment info for those items. The
 * segment handler rewrites references to each match's main collection, updates the shared
 * presenter cache and hands the segments to the base class. AddPresenterItemList turns the new
 * items and their segments into sections, and NotifyGrown puts the sections into service order and
 * raises change events. The flags m_isRetrievingStaticPlaylistItems, m_isGrowing and
 * m_growPosition carry state between these asynchronous steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.WebSession;
using System.Collections;
using System.Collections.ObjectModel;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// Sections are keyed by the static playlist item id, and the ids in m_staticPlaylistItems must
    /// match the section ids one to one for ReorderSectionsIfRequired to succeed.
    /// </summary>
    public class PIStaticPlaylist : PIPlaylistBase, Model.Presenter.IStaticPlaylist, ICloneable, INotifyPropertyChanged
    {
        /// <summary>
        /// Id of the playlist on the service, sent with the item list request.
        /// </summary>
        private long m_staticPlaylistId = 0L;
       
        /// <summary>
        /// Item list from the latest successful item response, in service order; null means not
        /// loaded, which SectionList and SectorCount rely on.
        /// </summary>
        private StaticPlaylistItemBasic[] m_staticPlaylistItems;
        /// <summary>
        /// Previous item list to compare against; when set, the next item response removes sections
        /// whose ids are gone and builds sections only for ids that are new.
        /// </summary>
        private StaticPlaylistItemBasic[] m_lastStaticPlaylistItems;
        /// <summary>
        /// Items whose sections still have to be built; the segment handler, AddPresenterItemList
        /// and DoMatchListLoaded all read it, so it must hold the same batch through one grow.
        /// </summary>
        private StaticPlaylistItemBasic[] m_newlyAddedPlaylistItems;

        /// <summary>
        /// Collects match id to collection id pairs from every item response; the segment handler
        /// asks it for the main collection of a match.
        /// </summary>
        MatchIdToCollectionIdList m_matchIdToCollectionIds = new MatchIdToCollectionIdList();
        /// <summary>
        /// Set by the segment handler when any new item's segment id is missing from the segment
        /// response.
        /// </summary>
        private bool m_hasInvalidPlaylistItems;
  /// <summary>
  /// Keeps a second item request from starting while one is in flight.
  /// </summary>
  private bool m_isRetrievingStaticPlaylistItems;
        /// <summary>
        /// Filled by the segment handler before references are rewritten, so a sector can keep the
        /// reference as the service sent it.
        /// </summary>
        private Dictionary<long, DCPReference> m_originalReferenceMap = new Dictionary<long, DCPReference>(); // StaticPlaylistItemId --> DCPReference

        /// <summary>
        /// While nonzero, RemoveChild with updateDB false skips renumbering the sectors.
        /// </summary>
        private int m_removingPlaylistItemCount;

        /// <summary>
        /// Only the id is known here, so the base receives no basic info.
        /// </summary>
        public PIStaticPlaylist(long staticPlaylistId)
            : base((PlayListBasicInfo)null)
        {
            this.m_staticPlaylistId = staticPlaylistId;
        }

        /// <summary>
        /// playlistBasicInfo must not be null, since its Id is read for the playlist id.
        /// </summary>
        public PIStaticPlaylist(PlayListBasicInfo playlistBasicInfo)
            : base(playlistBasicInfo)
        {
            this.m_staticPlaylistId = playlistBasicInfo.Id;
        }

        #region ICloneable Members

        public override object Clone()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IPlaylist properties

        /// <summary>
        /// A static playlist carries no keyword list; the getter returns null, matching
        /// IsKeywordListNull.
        /// </summary>
        public override KeywordList KeywordList
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override bool IsKeywordListNull
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the sections only once the item list is loaded; the first read starts the
        /// asynchronous load and gets null, so callers must read again after Grown.
        /// </summary>
        public override ReadOnlyObservableCollection<IPresenterItemSection> SectionList
        {
            get
            {
                if (GetPlaylistSections())
                {
                    return this.m_readOnlySections;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        #region IPresenterItemDocument

        /// <summary>
        /// Counts items in the latest loaded list, not built sections, so it can be ahead of the
        /// sections while segment info is still loading.
        /// </summary>
        public override int SectorCount
        {
            get
            {
                if (m_staticPlaylistItems == null)
                {
                    return 0;
                }

                return m_staticPlaylistItems.Length;
            }
        }

        /// <summary>
        /// Both flags belong to the base; NotifyGrown raises a change notification for this
        /// property.
        /// </summary>
        public override bool AreAllSegmentKeywordsRetrieved
        {
            get 
            {
                return m_sceneInfosRetrieved && m_segmentInfosRetrieved;
            }
        }

        #endregion

        #region IPlaylist events

        /// <summary>
        /// Grown is raised by NotifyGrown after the grow flags are reset; GrowFailed is raised by
        /// NotifyGrowFailed.
        /// </summary>
        public override event PlaylistGrownHandler Grown;
        public override event PlaylistGrowFailedHandler GrowFailed;

        #endregion

        #region IPlaylist methods

        /// <summary>
        /// Only sections are accepted; any other item throws. With updateDB false the section is
        /// added locally and every sector is renumbered to its section's position.
        /// </summary>
        public override void AddChild(IPresenterItem item, bool updateDB)
        {
            IPlaylistSection playlistSection = item as IPlaylistSection;
            if (playlistSection == null)
            {
                throw new PresenterModelException("PIScene.AddChildDB: PIPlaylistItem expected");
            }

            if (updateDB)
            {
                AddPlaylistItemToDB(playlistSection);
                return;
            }
            else
            {
                base.AddChild(item);
                RecomputeSectorIndexForAllSectors();
            }
        }

        /**
         * Note: When update == false, this function returns true if the item specified is removed
         *       from the collection and false if the item doesn't exist
         *       When update == true, this method always returns true;
         */
        public override bool RemoveChild(IPresenterItem item, bool updateDB)
        {
            // Only sections are handled; the return value follows the note above.
            IPlaylistSection playlistSection = item as IPlaylistSection;
            if (playlistSection == null)
            {
                throw new NotImplementedException();
            }

            if (updateDB)
            {
                RemovePlaylistItemFromDB(playlistSection);
            }
            else
            {
                bool removed = base.RemoveChild(item);

                // Renumbering runs only when no removal is being counted in
                // m_removingPlaylistItemCount.
                if (m_removingPlaylistItemCount == 0)
                {
                    RecomputeSectorIndexForAllSectors();
                }

                return removed;
            }

            return true;
        }

        /// <summary>
        /// A local move uses the two-argument MoveChild overload and then renumbers all sectors,
        /// since moving one section shifts the positions of every section between the old and new
        /// index.
        /// </summary>
        public override bool MoveChild(IPresenterItem item, int newIndex, bool updateDB)
        {
            IPlaylistSection playlistSection = item as IPlaylistSection;
            if (playlistSection == null)
            {
                throw new NotImplementedException();
            }

            if (updateDB)
            {
                MovePlaylistItemDB(playlistSection, newIndex);
            }
            else
            {
                bool ret = MoveChild(item, newIndex);
                RecomputeSectorIndexForAllSectors();
                return ret;
            }

            return true;
        }

        protected void AddPlaylistItemToDB(IPlaylistSection playlistSection)
        {
          throw new NotImplementedException();
        }

        protected void RemovePlaylistItemFromDB(IPresenterItem playlistItem)
        {
          throw new NotImplementedException();
        }

        protected void MovePlaylistItemDB(IPlaylistSection playlistSection, int newIndex)
        {
          throw new NotImplementedException();
        }

        private EditionContext CreateSessionEditionContext()
        {
          return null;
        }

        #endregion

        // Implementaiton

        #region Specific to abstract base implementation

        protected override void AddPresenterItemList(List<IPresenterItem> presenterItemList, PlaylistGrowPosition growPosition, List<IPlaylistSection> newPlaylistSections)
        {
            // The list is created on first use; the new segments are appended to it at the end of
            // this method.
            if (m_presenterItemList == null)
            {
                m_presenterItemList = new List<IPresenterItem>();
            }

            // Provisional index for the first new sector: the number of presenter items held
            // before this batch. RecomputeSectorIndexForAllSectors replaces it with the section
            // position whenever it runs.
            int currentPlaylistSectorIndex = m_presenterItemList.Count;

            IPresenterItemExtensionFactory extensionFactory = this.PresenterContext.GlobalCacheManager.PresenterItemFactory.PresenterItemExtensionFactory;

            // Empty sections gathered here get media properties copied from the first keyword
            // section after the loop.
            List<IPlaylistSection> emptyPlaylistSectionList = new List<IPlaylistSection>();

            MediaProperties mediaProperties = null;

            // k is a cursor into presenterItemList: each search starts at k and k grows by one per
            // match, so items and segments pair up in order. Example: items A, X, B with segments
            // A, B: A matches at j=0 and k becomes 1, X scans only B and gets no segment, B
            // matches at j=1.
            int k = 0;
            for (int i = 0; i < m_newlyAddedPlaylistItems.Length; ++i)
            {
                StaticPlaylistItemBasic staticPlaylistItemInfo = m_newlyAddedPlaylistItems[i];
                DCPReference dcpReference = staticPlaylistItemInfo.Reference;

                IPresenterItemSegment piSegment = null;
                for (int j = k; j < presenterItemList.Count; ++j)
                {
                    DCPReference contentReference = presenterItemList[j].ContentReference;
                    if (contentReference == dcpReference)
                    {
                        piSegment = presenterItemList[j] as IPresenterItemSegment;
                        ++k;
                        break;
                    }
                }

                bool segmentHasKeywords = false;
                IPresenterItemScene scene = null;
                // A matched segment must have a parent scene, and the check after this requires
                // its segment id to equal the item's. The item gets a real section only when that
                // scene is a PIScene that is non-empty and has a keyword list.
                if (piSegment != null)
                {
                    scene = piSegment.ParentScene;
                    if (scene == null)
                    {
                        throw new Exception("AddPresenterItemListPrivate: scene == null");
                    }

                    PIScene piScene = scene as PIScene;
                    if (piScene != null)
                    {
                        segmentHasKeywords = !piScene.IsEmpty && !piScene.IsKeywordListNull;
                    }
                }

                if (piSegment != null && dcpReference.SegmentId != ((IPresenterItem)piSegment).ContentReference.SegmentId)
                {
                    throw new Exception("AddPresenterItemListPrivate: reference.SegmentId != segment.ContentReference.SegmentId");
                }

                IPlaylistSection playlistSection = null;
                if ((piSegment != null) && segmentHasKeywords)
                {
                    // The section is keyed by the item id and built on the segment's scene; the
                    // first non-null media properties are kept to fill empty sections later.
                    playlistSection = new PIPlaylistSection(staticPlaylistItemInfo.Id, scene);

                    if ((mediaProperties == null) && (playlistSection.MediaProperties != null))
                    {
                        mediaProperties = playlistSection.MediaProperties;
                    }
                }
                else
                {
                    // Items with no matched segment, or whose scene lacks keywords, get an empty
                    // section keyed by the item id.
                    playlistSection = new PIEmptyPlaylistSection(staticPlaylistItemInfo.Id);

                    // store empty playlist sections globally in a separate list since we will fill them with
                    // the media properties from another scene.
                    emptyPlaylistSectionList.Add(playlistSection);
                }

                // Each section and sector gets its extension from the shared factory before being
                // added.
                playlistSection.Extension = extensionFactory.CreateExtension(playlistSection);
                base.AddChild(playlistSection);

                // newPlaylistSections may be null; when given, it receives every section built in
                // this batch, in order.
                if (newPlaylistSections != null)
                {
                    newPlaylistSections.Add(playlistSection);
                }

                if (piSegment != null && segmentHasKeywords)
                {
                    // The sector gets the next sector id, the item record and the segment, plus
                    // the reference saved by the segment handler when one exists for this item id.
                    PIStaticPlaylistSector playlistSector =
                        new PIStaticPlaylistSector(this.m_nextPlaylistSectorId, staticPlaylistItemInfo, piSegment);

                    DCPReference originalReference;
                    if (m_originalReferenceMap.TryGetValue(staticPlaylistItemInfo.Id, out originalReference))
                    {
                        playlistSector.OriginalReference = originalReference;
                    }

                    playlistSector.Extension = extensionFactory.CreateExtension(playlistSector);
                    playlistSector.PresenterContext = this.PresenterContext;

                    playlistSector.IndexInParentPlaylist = currentPlaylistSectorIndex;
                    playlistSection.AddChild(playlistSector);
                }
                else
                {
                    // An empty sector still carries the item record, so the section keeps its item
                    // id and record.
                    PIEmptyStaticPlaylistSector emptyPlaylistSector = new PIEmptyStaticPlaylistSector(this.m_nextPlaylistSectorId, staticPlaylistItemInfo);

                    emptyPlaylistSector.Extension = extensionFactory.CreateExtension(emptyPlaylistSector);
                    emptyPlaylistSector.PresenterContext = this.PresenterContext;

                    emptyPlaylistSector.IndexInParentPlaylist = currentPlaylistSectorIndex;
                    playlistSection.AddChild(emptyPlaylistSector);
                }

                // Sector ids count downward from m_nextPlaylistSectorId, so each new sector gets
                // an id one lower than the one before.
                m_nextPlaylistSectorId--;
                currentPlaylistSectorIndex++;
            }

            // fill empty playlist sections with the media properties of a non-emtpy playlist section
            if (mediaProperties != null)
            {
                // Each empty section gets its own deep copy, so no two sections share one
                // properties object, and the duration is then overwritten with the fixed value
                // below. When no keyword section was built in this batch, empty sections get no
                // media properties here.
                foreach (IPlaylistSection playlistSection in emptyPlaylistSectionList)
                {
                    MediaProperties mediaProperties2 = new MediaProperties();
                    mediaProperties.DeepCopyTo(mediaProperties2);
                    mediaProperties2.Duration = 10000000L;

                    playlistSection.MediaProperties = mediaProperties2;
                }
            }

            // The whole segment list is appended, including any segment that no item was paired
            // with.
            m_presenterItemList.AddRange(presenterItemList);
        }

        /// <summary>
        /// Linear search of PlaylistSectionList by section id; returns -1 when none matches.
        /// </summary>
        private int FindSectionIndexFromPlaylistItemId(long id)
        {
            for (int i = 0; i < this.PlaylistSectionList.Count; ++i)
            {
                IPlaylistSection section = this.PlaylistSectionList[i];
                if (section.Id == id)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Requires a loaded item list, equal item and section counts, and a section for every item
        /// id; any failure throws. Walking positions in order, the section for item i is moved to
        /// i, so earlier positions stay settled. Example: sections 30,10,20 and items 10,20,30: i=0
        /// moves 10 from 1 to 0, giving 10,30,20; i=1 moves 20 from 2 to 1, giving 10,20,30; i=2
        /// moves nothing.
        /// </summary>
        private void ReorderSectionsIfRequired()
        {
            if (m_staticPlaylistItems == null)
            {
                throw new Exception("ReorderSectionsIfRequired: m_staticPlaylistItems == null");
            }

            if (m_staticPlaylistItems.Length != m_playlistSections.Count)
            {
                throw new Exception("ReorderSectionsIfRequired: m_staticPlaylistItems.Length != m_playlistSections.Count");
            }

            // rearrange playlist sections according to m_staticPlaylistItems
            for (int i = 0; i < m_staticPlaylistItems.Length; ++i)
            {
                StaticPlaylistItemBasic staticPlaylistItemInfo = m_staticPlaylistItems[i];

                int j = FindSectionIndexFromPlaylistItemId(staticPlaylistItemInfo.Id);
                if (j < 0)
                {
                    throw new Exception("ReorderSectionsIfRequired: j < 0");
                }

                if (j != i)
                {
                    IPlaylistSection section = m_playlistSections[j];
                    MoveChild(section, i);
                }
            }

            RecomputeSectorIndexForAllSectors();
        }

        /// <summary>
        /// Every sector's index is set to its section's position, so sectors of one section share
        /// an index.
        /// </summary>
        private void RecomputeSectorIndexForAllSectors()
        {
            for (int i = 0; i < m_playlistSections.Count; ++i)
            {
                IPlaylistSection playlistSection = m_playlistSections[i];
                foreach (IPlaylistSector playlistSector in playlistSection.PlaylistSectorList)
                {
                    playlistSector.IndexInParentPlaylist = i;
                }
            }
        }

        /// <summary>
        /// Rebuilds the item list from the sections by reading the record held by each section's
        /// first sector; every section needs a first sector that implements
        /// IStaticPlaylistItemBasicOwner.
        /// </summary>
        private StaticPlaylistItemBasic[] ComputeStaticPlaylistItems()
        {
            if (this.m_playlistSections == null)
            {
                throw new Exception("ComputeStaticPlaylistItems: m_playlistSections == null");
            }

            StaticPlaylistItemBasic[] staticPlaylistItemInfoArray = new StaticPlaylistItemBasic[this.m_playlistSections.Count];
            for (int i = 0; i < this.m_playlistSections.Count; ++i)
            {
                IPlaylistSection playlistSection = this.m_playlistSections[i];
                IStaticPlaylistItemBasicOwner owner = playlistSection.PlaylistSectorList[0] as IStaticPlaylistItemBasicOwner;
                staticPlaylistItemInfoArray[i] = owner.StaticPlaylistItemBasic;
            }

            return staticPlaylistItemInfoArray;
        }

        /// <summary>
        /// Linear search by item id; returns null when there are no sections or no match.
        /// </summary>
        private IPlaylistSection GetPlaylistSectionFromId(long staticPlaylistItemId)
        {
            if (m_playlistSections == null)
            {
                return null;
            }

            for (int i = 0; i < m_playlistSections.Count; ++i)
            {
                IPlaylistSection playlistSection = m_playlistSections[i];
                if (staticPlaylistItemId == playlistSection.Id)
                {
                    return playlistSection;
                }
            }

            return null;
        }

        #endregion

        #region Grow

        /// <summary>
        /// The grow flags are reset before Grown is raised, so handlers see the grow as finished.
        /// After the handlers run, the sections are put in service order and renumbered, which
        /// throws if the section count differs from the item count. The property notifications come
        /// last.
        /// </summary>
        protected override void NotifyGrown(IPlaylistBase sender, List<IPlaylistSection> newPlaylistSections, PlaylistGrowPosition growPosition)
        {
            m_isGrowing = false;
            m_growPosition = PlaylistGrowPosition.Unknown;

            if (this.Grown != null)
            {
                this.Grown(this, newPlaylistSections, growPosition);
            }

            ReorderSectionsIfRequired();

            RaisePropertyChanged("SectorCount");
            RaisePropertyChanged("AreAllSegmentKeywordsRetrieved");
        }

        protected override void NotifyGrowFailed()
        {
            try
            {
                throw new PresenterModelException("PISmartPlaylist.NotifyGrowFailed: grow failed");
            }
            catch(Exception)
            {
            }

            // Resets the grow state the same way NotifyGrown does, then raises GrowFailed;
            // sections are neither reordered nor renumbered.
            m_isGrowing = false;
            m_growPosition = PlaylistGrowPosition.Unknown;

            if (this.GrowFailed != null)
            {
                this.GrowFailed(this);
            }
        }

        /// <summary>
        /// Three outcomes: already loaded returns true; a request already in flight returns false;
        /// otherwise starts the item request and returns false, with the sections arriving later
        /// through Grown.
        /// </summary>
        protected bool GetPlaylistSections()
        {
            if (m_staticPlaylistItems != null)
            {
                return true;
            }

            if (m_isRetrievingStaticPlaylistItems)
            {
                return false;
            }

            m_isRetrievingStaticPlaylistItems = true;

            // A new client is created for each request, and the completion handler is attached
            // before the call is made.
            WebServiceClient service = WebServiceClient.Create();
            service.GetStaticPlaylistItemInfoListCompleted += new EventHandler<AsyncCompletedEventArgs<StaticPlaylistItemBasic[]>>(service_GetStaticPlaylistItemInfoListCompleted);
            service.GetStaticPlaylistItemInfoListAsync(this.m_staticPlaylistId, 0, 99999999, null, null);

            return false;
        }

        #region Helpers

        private void service_GetStaticPlaylistItemInfoListCompleted(object sender, AsyncCompletedEventArgs<StaticPlaylistItemBasic[]> e)
        {
            // Only when validation returns no exception does anything change, apart from the
            // retrieving flag being cleared at the end.
            Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (ex == null)
            {
                StaticPlaylistItemBasic[] staticPlaylistItems1 = e.Result;
                int staticPlaylistItemCount = staticPlaylistItems1.Length;

                // Build match id --> collection id map
                for (int i = 0; i < staticPlaylistItemCount; ++i)
                {
                    StaticPlaylistItemBasic staticPlaylistItemInfo = staticPlaylistItems1[i];
                    DCPReference reference = staticPlaylistItemInfo.Reference;
                    // Every item adds its match and collection pair, including items that already
                    // have sections, before any comparison.
                    m_matchIdToCollectionIds.Add(reference.MatchId, reference.CollectionId);
                }

                if (m_lastStaticPlaylistItems != null)
                {
                    int m_lastStaticPlaylistItemsCount = m_lastStaticPlaylistItems.Length;

                    bool same = false;

                    // The lists count as the same only when the counts are equal and the ids match
                    // position by position; for example 10,20 against 20,10 is not the same.
                    if (staticPlaylistItemCount == m_lastStaticPlaylistItemsCount)
                    {
                        same = true;
                        for (int i = 0; i < staticPlaylistItemCount; ++i)
                        {
                            StaticPlaylistItemBasic staticPlaylistItemInfo1 = m_lastStaticPlaylistItems[i];
                            StaticPlaylistItemBasic staticPlaylistItemInfo2 = staticPlaylistItems1[i];
                            if (staticPlaylistItemInfo1.Id != staticPlaylistItemInfo2.Id)
                            {
                                same = false;
                                break;
                            }
                        }
                    }

                    if (same)
                    {
                        // Unchanged list: the snapshot is dropped, the list replaced and
                        // NotifyGrown called with RefreshAll and no new sections, without any
                        // segment request.
                        m_lastStaticPlaylistItems = null;
                        m_staticPlaylistItems = staticPlaylistItems1;

                        List<IPlaylistSection> newPlaylistSections = new List<IPlaylistSection>();
                        NotifyGrown(this, newPlaylistSections, PlaylistGrowPosition.RefreshAll);

                        m_isRetrievingStaticPlaylistItems = false;
                        return;
                    }

                    Dictionary<long, StaticPlaylistItemBasic> lastPlaylistItemIdMap = CreateStaticPlaylistItemMap(m_lastStaticPlaylistItems);
                    Dictionary<long, StaticPlaylistItemBasic> currentPlaylistItemIdMap = CreateStaticPlaylistItemMap(staticPlaylistItems1);

                    // delete from Playlist what is not in the result
                    for (int i = m_lastStaticPlaylistItems.Length - 1; i >= 0; --i)
                    {
                        // Walked backwards, so removing section i leaves lower indexes unchanged;
                        // it indexes m_playlistSections by i, so the sections must be in the order
                        // of the previous list. Example: last 10,20,30 and now 10,30,40: only 20
                        // at index 1 is removed.
                        StaticPlaylistItemBasic staticPlaylistItemInfo = m_lastStaticPlaylistItems[i];
                        if (!currentPlaylistItemIdMap.ContainsKey(staticPlaylistItemInfo.Id))
                        {
                            IPlaylistSection ps = m_playlistSections[i];
                            RemoveChild(ps);
                        }
                    }

                    // add custom sections from search result to the end of Playlist if not already there
                    List<StaticPlaylistItemBasic> customAddedPlaylistItems = new List<StaticPlaylistItemBasic>();
                    // Collects items whose ids were not in the previous list; in the example above
                    // only 40.
                    for (int i = 0; i < staticPlaylistItems1.Length; ++i)
                    {
                        StaticPlaylistItemBasic staticPlaylistItemInfo = staticPlaylistItems1[i];
                        if (!lastPlaylistItemIdMap.ContainsKey(staticPlaylistItemInfo.Id))
                        {
                            customAddedPlaylistItems.Add(staticPlaylistItemInfo);
                        }
                    }

                    // Nothing new: the list is replaced and NotifyGrown is called with
                    // AppendCustom and no new sections.
                    if (customAddedPlaylistItems.Count == 0)
                    {
                        m_lastStaticPlaylistItems = null;
                        m_staticPlaylistItems = staticPlaylistItems1;

                        List<IPlaylistSection> newPlaylistSections = new List<IPlaylistSection>();
                        NotifyGrown(this, newPlaylistSections, PlaylistGrowPosition.AppendCustom);
                        
                        m_isRetrievingStaticPlaylistItems = false;
                        return;
                    }

                    // Only the new items go on to the segment request.
                    m_newlyAddedPlaylistItems = customAddedPlaylistItems.ToArray();
                }
                else
                {
                    // With no snapshot held, every item in the response is new.
                    m_newlyAddedPlaylistItems = staticPlaylistItems1;
                }

                // From here GetPlaylistSections returns true and SectorCount counts every item,
                // although sections for new items are built only after the segment request
                // completes.
                m_staticPlaylistItems = staticPlaylistItems1;

                // One segment id per new item, in the same order.
                long[] segmentIds = new long[m_newlyAddedPlaylistItems.Length];
                for (int i = 0; i < m_newlyAddedPlaylistItems.Length; ++i)
                {
                    StaticPlaylistItemBasic staticPlaylistItemInfo = m_newlyAddedPlaylistItems[i];
                    DCPReference reference = staticPlaylistItemInfo.Reference;
                    segmentIds[i] = reference.SegmentId;
                }

                WebServiceClient service = WebServiceClient.Create();
                service.GetSegmentsInfoListCompleted += new EventHandler<AsyncCompletedEventArgs<SegmentBasic[]>>(service_GetSegmentsInfoListCompleted);
                service.GetSegmentsInfoListAsync(segmentIds, null);
            }

            // Cleared here on every path that reaches it, and the early returns clear it
            // themselves; it is cleared once the segment request is sent, not when that request
            // completes.
            m_isRetrievingStaticPlaylistItems = false;
        }

        /// <summary>
        /// On duplicate ids the later record replaces the earlier one.
        /// </summary>
        private static Dictionary<long, StaticPlaylistItemBasic> CreateStaticPlaylistItemMap(StaticPlaylistItemBasic[] list)
        {
            Dictionary<long, StaticPlaylistItemBasic> map = new Dictionary<long, StaticPlaylistItemBasic>();
            for (int i = 0; i < list.Length; ++i)
            {
                StaticPlaylistItemBasic staticPlaylistItemInfo = list[i];
                long key = staticPlaylistItemInfo.Id;
                map[key] = staticPlaylistItemInfo;
            }

            return map;
        }

        private void service_GetSegmentsInfoListCompleted(object sender, AsyncCompletedEventArgs<SegmentBasic[]> e)
        {
            // On success the new items are paired with their segments; on failure the branch at
            // the end runs.
            Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (ex == null)
            {
                SegmentBasic[] segmentInfos = e.Result;

                // reset m_hasInvalidPlaylistItems
                m_hasInvalidPlaylistItems = false;

                // Construct segmentInfoMap for easy search of segmentInfo according to segmentId
                Dictionary<long, int> segmentInfoMap = new Dictionary<long, int>();
                // Maps segment id to its index in the response; on duplicate ids the later index
                // wins.
                for (int i = 0; i < segmentInfos.Length; ++i)
                {
                    long segmentId = segmentInfos[i].Id;
                    segmentInfoMap[segmentId] = i;
                }

                List<SegmentBasic> playlistItemSegmentInfosTemp = new List<SegmentBasic>();
                List<DCPReference> playlistItemSegmentInfoReferencesTemp = new List<DCPReference>();

                for (int i = 0; i < m_newlyAddedPlaylistItems.Length; ++i)
                {
                    StaticPlaylistItemBasic staticPlaylistItemInfo = m_newlyAddedPlaylistItems[i];
                    DCPReference reference = staticPlaylistItemInfo.Reference;
                    // A copy of the reference is saved under the item id before any rewrite, and
                    // AddPresenterItemList later hands it to the sector as OriginalReference.
                    DCPReference originalReference = new DCPReference(staticPlaylistItemInfo.Reference);
                    reference.DeepCopyTo(originalReference);
                    m_originalReferenceMap[staticPlaylistItemInfo.Id] = originalReference;

                    // When the match's main collection differs, the item gets a new Reference
                    // object on that collection, and the rest of the loop uses it, so pairing and
                    // sections use the main-collection reference.
                    long mainCollectionId = m_matchIdToCollectionIds.GetMainCollectionId(reference.MatchId);
                    if (mainCollectionId != reference.CollectionId)
                    {
                        staticPlaylistItemInfo.Reference = new DCPReference(
                                              reference.PoolId,
                                              mainCollectionId,
                                              reference.MatchId,
                                              reference.SceneId,
                                              reference.SegmentId);

                        reference = staticPlaylistItemInfo.Reference;
                    }

                    long segmentId = reference.SegmentId;
                    int segmentInfoIndex = -1;
                    // A found segment and its reference are added at the same position in the two
                    // lists passed to the cache; a missing one sets the invalid flag and passes
                    // nothing to the cache for that item.
                    if (segmentInfoMap.TryGetValue(segmentId, out segmentInfoIndex))
                    {
                        // Found the segment with the right reference
                        SegmentBasic segmentInfo = segmentInfos[segmentInfoIndex];
                        playlistItemSegmentInfosTemp.Add(segmentInfo);
                        playlistItemSegmentInfoReferencesTemp.Add(reference);
                    }
                    else
                    {
                        m_hasInvalidPlaylistItems = true;
                    }
                }

                ICommonPresenterDataGlobalCache commonPresenterDataGlobalCache = m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache as ICommonPresenterDataGlobalCache;

                IEnumerable<IPresenterItemSegment> results = commonPresenterDataGlobalCache.UpdateOrCreatePresenterItemSegmentList(playlistItemSegmentInfosTemp, playlistItemSegmentInfoReferencesTemp);

                List<IPresenterItem> piItems = new List<IPresenterItem>();
                foreach (IPresenterItemSegment result in results)
                {
                    piItems.Add((IPresenterItem)result);
                }

                // A grow position already set is kept; otherwise AppendCategorie is used.
                if (m_growPosition == PlaylistGrowPosition.Unknown)
                {
                    m_growPosition = PlaylistGrowPosition.AppendCategorie;
                }

                // Hands the segments and the grow position to the base class.
                RetrieveMissingSceneAndSegmentInfosAndAddPresenterItemList(piItems, m_growPosition, true, true);
            }
            else
            {
                // The sections were not built, so the stored list is not kept as loaded and a
                // later SectionList access retries the load.
                m_staticPlaylistItems = null;
                NotifyGrowFailed();
            }
        }

        #endregion

        #endregion

        #region Validate

        /// <summary>
        /// For each new item, looks up its match in the shared cache; the match counts as found
        /// only when it is a non-empty PIMatch.
        /// </summary>
        protected override void DoMatchListLoaded(List<IPresenterItemMatch> piMatchList)
        {
          for (int i = 0; i < m_newlyAddedPlaylistItems.Length; ++i)
          {
            StaticPlaylistItemBasic itemInfo = m_newlyAddedPlaylistItems[i];

            bool found = false;
            ICommonPresenterDataGlobalCache cacheManager = this.m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache as ICommonPresenterDataGlobalCache;

            IPresenterItem match = cacheManager.FindPresenterItem(itemInfo.Reference.MatchOf());

            PIMatch piMatch = match as PIMatch;
            if (piMatch != null)
            {
              found = !piMatch.IsEmpty;
            }

            if (!found)
            {
              // When not found, the item's existing sectors are marked unplayable; when no section
              // exists yet, the bit with value 1 is cleared in the item's Rights, so the record
              // carries the change.
              IPlaylistSection playlistSection = this.GetPlaylistSectionFromId(itemInfo.Id);
              if (playlistSection != null)
              {
                foreach (IPlaylistSector playlistSector in playlistSection.PlaylistSectorList)
                {
                  playlistSector.IsPlayable = false;
                }
              }
              else
              {
                itemInfo.Rights = itemInfo.Rights & ~1;
              }
            }
          }
        }
        #endregion
    }
}
