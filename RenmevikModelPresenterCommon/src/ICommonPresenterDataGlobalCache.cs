using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// The one cache of presenter items of a presenter context: each content reference maps to
    /// one presenter item, so every screen sees the same object for the same content.
    /// </summary>
    public interface ICommonPresenterDataGlobalCache
    {
        event PresenterItemAddedHandler PresenterItemAdded;
        event PresenterItemMatchAddedHandler PresenterItemMatchAdded;
        event PresenterItemMatchRemovedHandler PresenterItemMatchRemoved;
        event PresenterItemMatchMovedToHandler PresenterItemMatchMovedTo;

        /// <summary>
        /// The cached item of the reference, or null.
        /// </summary>
        IPresenterItem FindPresenterItem(DCPReference contentReference);

        /// <summary>
        /// The cached item of the reference; if there is none, creates it from the store, caches
        /// and returns it (null when the store has no such content).
        /// </summary>
        IPresenterItem FindOrCreatePresenterItem(DCPReference contentReference);

        void AddPresenterItem(IPresenterItem presenterItem, bool notify);

        void RemovePresenterItem(IPresenterItem presenterItem);

        /// <summary>
        /// The cached item of each summary retrieved from the server, brought up to date with it,
        /// or created from it, cached and placed under its cached parent; in the summaries' order.
        /// </summary>
        IEnumerable<IPresenterItemCollection> UpdateOrCreatePresenterItemCollectionList(IEnumerable<CollectionBasic> collectionBasicList);
        IEnumerable<IPresenterItemMatch> UpdateOrCreatePresenterItemMatchList(IEnumerable<MatchBasic> matchBasicList);
        IEnumerable<IPresenterItemScene> UpdateOrCreatePresenterItemSceneList(IEnumerable<SceneBasic> sceneBasicList, long poolId, long collectionId, long matchId);
        IEnumerable<IPresenterItemSegment> UpdateOrCreatePresenterItemSegmentList(IEnumerable<SegmentBasic> segmentBasicList, long poolId, long collectionId);
        IEnumerable<IPresenterItemSegment> UpdateOrCreatePresenterItemSegmentList(IEnumerable<SegmentBasic> segmentBasicList, IEnumerable<DCPReference> segmentReferences);

        /// <summary>
        /// The segments a search of the channel poolId found, each with its match (cached too).
        /// </summary>
        IEnumerable<IPresenterItemSegment> UpdateOrCreatePresenterItemSegmentList(IEnumerable<SegmentSearchInfo> segmentSearchInfoList, long poolId);

        /// <summary>
        /// The item of each playlist summary (one per playlist), its name brought up to date.
        /// </summary>
        IEnumerable<IPlaylistBase> UpdateOrCreatePresenterItemPlaylistList(IEnumerable<PlayListBasicInfo> playlistBasicInfoList);
    }
}
