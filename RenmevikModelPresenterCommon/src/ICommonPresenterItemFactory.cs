using System;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// The item factory of a presenter context, with the creators of empty items (filled
    /// afterwards, for instance from synchronization data) and of single-scene documents.
    /// </summary>
    public interface ICommonPresenterItemFactory : IPresenterItemFactory
    {
        IPresenterItemChannel CreateChannel(bool bCreateExtension);
        IPresenterItemCollection CreateCollection(bool bCreateExtension);
        IPresenterItemMatch CreateMatch(bool bCreateExtension);
        IPresenterItemScene CreateScene(bool bCreateExtension);
        IPresenterItemSegment CreateSegment(bool bCreateExtension);

        /// <summary>
        /// An item of the server's content, made from its summary.
        /// </summary>
        IPresenterItemChannel CreateChannel(ChannelBasic channelBasic, bool bCreateExtension);
        IPresenterItemCollection CreateCollection(CollectionBasic collectionBasic, bool bCreateExtension);
        IPresenterItemMatch CreateMatch(MatchBasic matchBasic, bool bCreateExtension);
        IPresenterItemScene CreateScene(SceneBasic sceneBasic, long poolId, long collectionId, long matchId, bool bCreateExtension);
        IPresenterItemSegment CreateSegment(SegmentBasic segmentBasic, long poolId, long collectionId, bool bCreateExtension);

        /// <summary>
        /// The item of a playlist of the server: a smart one (grown by pages of itemsPerPage
        /// items) or a static one.
        /// </summary>
        IPlaylistBase CreatePlaylist(PlayListBasicInfo playlistBasicInfo, int itemsPerPage, bool bCreateExtension);

        /// <summary>
        /// A new match with one scene.
        /// </summary>
        IPresenterItemMatch CreateSingleSceneDocument();
        IPresenterItemMatch CreateSingleSceneDocument(long collectionId);
        IPresenterItemMatch CreateSingleSceneDocument(DateTimeOffset createdDate, long collectionId);
    }
}
