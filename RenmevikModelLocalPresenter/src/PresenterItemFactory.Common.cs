/*
 * Carries out the local factory's common creations. CreateCollection picks the next free positive
 * id from the collections already in the local store and saves the record through TxManager before
 * building the item. Matches, scenes and segments are handed to the factory's temporary creators,
 * and a single-scene document is a temporary match holding one temporary scene. Channels and every
 * creation from server summaries throw NotSupportedException.
 */
using System;
using System.Linq;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// The common item creations of the local library's factory: a new collection gets the next
    /// free id of the local store and is saved at once; matches, scenes and segments are the
    /// factory's new (temporary) ones.
    /// </summary>
    public partial class PresenterItemFactory : ICommonPresenterItemFactory
    {
        #region ICommonPresenterItemFactory Members
        /// <summary>
        /// The local library has no channels.
        /// </summary>
        public IPresenterItemChannel CreateChannel(bool bCreateExtension)
        {
            throw new NotSupportedException("The local presenter has no channels");
        }

        public IPresenterItemCollection CreateCollection(bool bCreateExtension)
        {
            // Ids below the largest are never reused: with stored ids -1, 1 and 4, Where keeps 1
            // and 4 and the new id is 5. With only -1 stored, DefaultIfEmpty yields 0 and the new
            // id is 1; gaps such as 2 and 3 stay unused.
            LocalCollectionRecord record = new LocalCollectionRecord();
            // Past the device's own collection (-1): ids of the user's collections start at 1.
            record.Id = TxManager.Instance.LoadCollections().Select(c => c.Id).Where(id => id > 0).DefaultIfEmpty(0).Max() + 1;
            // The record is saved before the item is built, so the next CreateCollection already
            // sees this id in the store.
            TxManager.Instance.SaveCollection(record);
            PICollection collection = new PICollection(m_presenterContext, record);
            AttachExtension(collection, bCreateExtension);
            return collection;
        }

        public IPresenterItemMatch CreateMatch(bool bCreateExtension)
        {
            // Hands the caller's flag through to the temporary creator; scenes and segments below
            // do the same.
            return CreateTempMatch(bCreateExtension);
        }

        public IPresenterItemScene CreateScene(bool bCreateExtension)
        {
            return CreateTempScene(bCreateExtension);
        }

        public IPresenterItemSegment CreateSegment(bool bCreateExtension)
        {
            return CreateTempSegment(bCreateExtension);
        }

        /// <summary>
        /// The local library's items come from its store, not from the server's summaries.
        /// </summary>
        public IPresenterItemChannel CreateChannel(Renmevik.Library.Base.ChannelBasic channelBasic, bool bCreateExtension)
        {
            throw new NotSupportedException("The local presenter makes no items of the server's content");
        }

        public IPresenterItemCollection CreateCollection(Renmevik.Library.Base.CollectionBasic collectionBasic, bool bCreateExtension)
        {
            throw new NotSupportedException("The local presenter makes no items of the server's content");
        }

        public IPresenterItemMatch CreateMatch(Renmevik.Library.Base.MatchBasic matchBasic, bool bCreateExtension)
        {
            throw new NotSupportedException("The local presenter makes no items of the server's content");
        }

        public IPresenterItemScene CreateScene(Renmevik.Library.Base.SceneBasic sceneBasic, long poolId, long collectionId, long matchId, bool bCreateExtension)
        {
            throw new NotSupportedException("The local presenter makes no items of the server's content");
        }

        public IPresenterItemSegment CreateSegment(Renmevik.Library.Base.SegmentBasic segmentBasic, long poolId, long collectionId, bool bCreateExtension)
        {
            throw new NotSupportedException("The local presenter makes no items of the server's content");
        }

        public IPlaylistBase CreatePlaylist(Renmevik.Library.Base.PlayListBasicInfo playlistBasicInfo, int itemsPerPage, bool bCreateExtension)
        {
            throw new NotSupportedException("The local presenter makes no items of the server's content");
        }

        public IPresenterItemMatch CreateSingleSceneDocument()
        {
            // Uses the current UTC time and collection id 0; the overload below keeps the caller's
            // collection id.
            return CreateSingleSceneDocument(DateTimeOffset.UtcNow, 0);
        }

        public IPresenterItemMatch CreateSingleSceneDocument(long collectionId)
        {
            return CreateSingleSceneDocument(DateTimeOffset.UtcNow, collectionId);
        }

        public IPresenterItemMatch CreateSingleSceneDocument(DateTimeOffset createdDate, long collectionId)
        {
            IPresenterItemMatch match = CreateTempMatch(true, createdDate, collectionId);
            // The scene is always created with the flag set to true, whatever the match was asked
            // for, and is added through the match's AddScene.
            match.AddScene(CreateTempScene(true));
            return match;
        }
        #endregion
    }
}
