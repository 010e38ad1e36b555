/*
 * Keeps one shared set of local presenter items under a single lock: matches in a list looked up
 * by id, and every other item in a dictionary keyed by its content reference. A lookup walks from
 * match to scene to segment using the ids in a DCPReference. FindOrCreatePresenterItem falls back
 * to the factory on a miss, caching a new collection or the whole match and then looking up again.
 * Added and removed events are raised after the lock is released, so handlers can call back into
 * the cache. The methods that take server summaries all throw, because only local items are held
 * here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// The cache of the local presenter items: one PIMatch per local match, so every screen that
    /// asks for a match, or one of its scenes or segments, gets the same objects.
    /// </summary>
    public class PresenterDataGlobalCache : ICommonPresenterDataGlobalCache
    {
        #region Fields
        /// <summary>
        /// Guards both m_matches and m_otherItems; no event is raised while it is held.
        /// </summary>
        private readonly object m_lock = new object();
        private readonly IPresenterItemFactory m_presenterItemFactory;
        /// <summary>
        /// Matches are unique by Id, because AddPresenterItem skips a match whose Id is already
        /// present.
        /// </summary>
        private readonly List<IPresenterItemMatch> m_matches = new List<IPresenterItemMatch>();
        /// <summary>
        /// Holds items that are not matches, keyed by content reference; adding another item with
        /// the same reference replaces the earlier one.
        /// </summary>
        private readonly Dictionary<DCPReference, IPresenterItem> m_otherItems = new Dictionary<DCPReference, IPresenterItem>();
        #endregion

        public PresenterDataGlobalCache(IPresenterItemFactory presenterItemFactory)
        {
            m_presenterItemFactory = presenterItemFactory;
        }

        #region ICommonPresenterDataGlobalCache Members
        public event PresenterItemAddedHandler PresenterItemAdded;
        public event PresenterItemMatchAddedHandler PresenterItemMatchAdded;
        public event PresenterItemMatchRemovedHandler PresenterItemMatchRemoved;
        public event PresenterItemMatchMovedToHandler PresenterItemMatchMovedTo;

        public IPresenterItem FindPresenterItem(DCPReference contentReference)
        {
            lock (m_lock)
            {
                // A reference without a match id can only name an item in m_otherItems; on a miss,
                // TryGetValue leaves item null.
                if (contentReference.MatchId == 0)
                {
                    IPresenterItem item;
                    m_otherItems.TryGetValue(contentReference, out item);
                    return item;
                }
                IPresenterItemMatch match = m_matches.FirstOrDefault(m => m.Id == contentReference.MatchId);
                // Stops at the match when the reference names a match, and returns null when no
                // cached match has that id.
                if (match == null || contentReference.IsMatch)
                {
                    return match;
                }
                // Scene ids are searched within this match only; the result is null when none
                // matches, and the search stops here when the reference names a scene.
                IPresenterItemScene scene = match.SceneList.FirstOrDefault(s => s.Id == contentReference.SceneId);
                if (scene == null || contentReference.IsScene)
                {
                    return scene;
                }
                // Null when the scene has no segment with that id.
                return scene.SegmentList.FirstOrDefault(s => s.Id == contentReference.SegmentId);
            }
        }

        /// <summary>
        /// For a collection, or a match, scene or segment, not cached yet, reads the collection or
        /// the match from the local store and caches it.
        /// </summary>
        public IPresenterItem FindOrCreatePresenterItem(DCPReference contentReference)
        {
            // A cached item is returned directly, without a call to the factory.
            IPresenterItem item = FindPresenterItem(contentReference);
            if (item != null)
            {
                return item;
            }
            // A collection is created and cached as a whole; a null from the factory is returned
            // without caching anything.
            if (contentReference.IsCollection)
            {
                item = m_presenterItemFactory.CreatePresenterItem(contentReference, true);
                if (item != null)
                {
                    AddPresenterItem(item, true);
                }
                return item;
            }
            // A reference with no match id that is not a collection cannot be created here.
            if (contentReference.MatchId == 0)
            {
                return null;
            }
            // Builds the whole match from only the pool, collection and match ids. A request for
            // segment 7 of match 12 therefore creates match 12, caches it, and then looks up
            // segment 7 inside it.
            IPresenterItemMatch match = m_presenterItemFactory.CreatePresenterItem(new DCPReference(contentReference.PoolId, contentReference.CollectionId, contentReference.MatchId), true) as IPresenterItemMatch;
            if (match == null)
            {
                return null;
            }
            AddPresenterItem(match, true);
            // Looks up again so the scene or segment is found inside the newly cached match; this
            // can still return null if the match does not contain it.
            return FindPresenterItem(contentReference);
        }

        public void AddPresenterItem(IPresenterItem presenterItem, bool notify)
        {
            // The cast happens outside the lock; an item counts as a match only if it implements
            // IPresenterItemMatch.
            IPresenterItemMatch match = presenterItem as IPresenterItemMatch;
            lock (m_lock)
            {
                if (match != null)
                {
                    if (m_matches.Any(m => m.Id == match.Id))
                    {
                        // A duplicate match returns before any event is raised, even when notify
                        // is true.
                        return;
                    }
                    m_matches.Add(match);
                }
                else
                {
                    m_otherItems[presenterItem.ContentReference] = presenterItem;
                }
            }
            // For a match, PresenterItemAdded is raised first and then PresenterItemMatchAdded;
            // other items raise only the first, including one that replaced an earlier entry.
            if (notify)
            {
                if (PresenterItemAdded != null)
                {
                    PresenterItemAdded(presenterItem);
                }
                if (match != null && PresenterItemMatchAdded != null)
                {
                    PresenterItemMatchAdded(match);
                }
            }
        }

        public void RemovePresenterItem(IPresenterItem presenterItem)
        {
            IPresenterItemMatch match = presenterItem as IPresenterItemMatch;
            int index;
            lock (m_lock)
            {
                if (match != null)
                {
                    // The index is taken before removal so that PresenterItemMatchRemoved can
                    // report where the match was.
                    index = m_matches.IndexOf(match);
                    if (index < 0)
                    {
                        // A match that is not cached returns quietly, with no event.
                        return;
                    }
                    m_matches.RemoveAt(index);
                }
                else
                {
                    // Other items are removed by content reference and raise no event, whether or
                    // not they were present.
                    m_otherItems.Remove(presenterItem.ContentReference);
                    return;
                }
            }
            if (PresenterItemMatchRemoved != null)
            {
                PresenterItemMatchRemoved(match, index);
            }
        }
        #endregion

        #region Summaries of the server
        /// <summary>
        /// The local cache holds the items of the local store only: it is not filled from the
        /// summaries of the server.
        /// </summary>
        public IEnumerable<IPresenterItemCollection> UpdateOrCreatePresenterItemCollectionList(IEnumerable<CollectionBasic> collectionBasicList)
        {
            throw new NotSupportedException("The local presenter cache holds no content of the server.");
        }

        public IEnumerable<IPresenterItemMatch> UpdateOrCreatePresenterItemMatchList(IEnumerable<MatchBasic> matchBasicList)
        {
            throw new NotSupportedException("The local presenter cache holds no content of the server.");
        }

        public IEnumerable<IPresenterItemScene> UpdateOrCreatePresenterItemSceneList(IEnumerable<SceneBasic> sceneBasicList, long poolId, long collectionId, long matchId)
        {
            throw new NotSupportedException("The local presenter cache holds no content of the server.");
        }

        public IEnumerable<IPresenterItemSegment> UpdateOrCreatePresenterItemSegmentList(IEnumerable<SegmentBasic> segmentBasicList, long poolId, long collectionId)
        {
            throw new NotSupportedException("The local presenter cache holds no content of the server.");
        }

        public IEnumerable<IPresenterItemSegment> UpdateOrCreatePresenterItemSegmentList(IEnumerable<SegmentBasic> segmentBasicList, IEnumerable<DCPReference> segmentReferences)
        {
            throw new NotSupportedException("The local presenter cache holds no content of the server.");
        }

        public IEnumerable<IPresenterItemSegment> UpdateOrCreatePresenterItemSegmentList(IEnumerable<SegmentSearchInfo> segmentSearchInfoList, long poolId)
        {
            throw new NotSupportedException("The local presenter cache holds no content of the server.");
        }

        public IEnumerable<IPlaylistBase> UpdateOrCreatePresenterItemPlaylistList(IEnumerable<PlayListBasicInfo> playlistBasicInfoList)
        {
            throw new NotSupportedException("The local presenter cache holds no content of the server.");
        }
        #endregion

        /// <summary>
        /// Tells the screens that a match moved from one collection to another.
        /// </summary>
        public void NotifyMatchMoved(IPresenterItemMatch match, IPresenterItemCollection fromCollection, IPresenterItemCollection toCollection)
        {
            // Only the event is raised and the cache is left as it is, because FindPresenterItem
            // looks up a match by its match id alone.
            if (PresenterItemMatchMovedTo != null)
            {
                PresenterItemMatchMovedTo(match, fromCollection, toCollection);
            }
        }
    }
}
