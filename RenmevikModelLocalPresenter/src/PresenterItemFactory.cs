/*
 * Builds the local library's presenter items: collections and matches read from the TxManager
 * store, new unsaved matches, scenes and segments, and in-memory direct storyboards.
 * CreatePresenterItem reads the collection records first, then builds a collection or loads a
 * match document, links the match to its owner collections through the global cache, attaches
 * extensions to the whole tree and narrows to the referenced scene or segment. Extensions are
 * attached only when asked for and when PresenterItemExtensionFactory is set. CreateStoryboard and
 * CreateSegmentSmartPlaylist throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// Creates the presenter items of the local library: matches read from the local store
    /// (TxManager) or new ones, and their scenes and segments.
    /// </summary>
    public partial class PresenterItemFactory : IPresenterItemFactory
    {
        #region Fields
        /// <summary>
        /// Passed to every item this factory makes, and used to reach the global cache when owner
        /// collections are resolved.
        /// </summary>
        private readonly IPresenterContext m_presenterContext;
        #endregion

        public PresenterItemFactory(IPresenterContext presenterContext)
        {
            m_presenterContext = presenterContext;
        }

        #region IPresenterItemFactory Members
        public IPresenterItemExtensionFactory PresenterItemExtensionFactory { get; set; }

        /// <summary>
        /// The default name setters run right after a new item is built, and their result becomes
        /// its Name; a null setter leaves the name as it is.
        /// </summary>
        public Func<IPresenterItemMatch, string> DefaultNameSetterForPIMatch { get; set; }
        public Func<IPresenterItemMatch, bool> DefaultNameCheckerForPIMatch { get; set; }
        public Func<IPresenterItemScene, string> DefaultNameSetterForPIScene { get; set; }
        public Func<IPresenterItemScene, bool> DefaultNameCheckerForPIScene { get; set; }
        public Func<IPresenterItemSegment, string> DefaultNameSetterForPISegment { get; set; }
        public Func<IPresenterItemSegment, bool> DefaultNameCheckerForPISegment { get; set; }

        /// <summary>
        /// The collection, or the match (or its scene or segment) of the reference as the local
        /// store has it, the match in the collections holding it; null when the store has no such
        /// content. The device's own collection is made when the store has none.
        /// </summary>
        public IPresenterItem CreatePresenterItem(DCPReference contentReference, bool bCreateExtension)
        {
            // Read once, because both branches use it: the collection branch looks up its record,
            // and the match branch looks up the collections whose MatchIds list the match.
            List<LocalCollectionRecord> records = TxManager.Instance.LoadCollections();
            if (contentReference.IsCollection)
            {
                LocalCollectionRecord record = records.FirstOrDefault(c => c.Id == contentReference.CollectionId);
                // Only the device's own collection id is built from its constants when the store
                // has no record for it.
                if (record == null && contentReference.CollectionId == PICollection.DefaultLocalCollectionId)
                {
                    // Stored once it holds a video (its UpdateDB).
                    record = new LocalCollectionRecord() { Id = PICollection.DefaultLocalCollectionId, RemoteDBId = PICollection.DefaultRemoteDBId, Name = PICollection.DefaultLocalCollectionNameStatic };
                }
                // Any other collection id that is missing from collections.xml gives null.
                if (record == null)
                {
                    return null;
                }
                PICollection collection = new PICollection(m_presenterContext, record);
                AttachExtension(collection, bCreateExtension);
                return collection;
            }
            bool mediaAreLocal;
            // mediaAreLocal stays false when the file is missing, or when its MediaAreLocal
            // attribute is not exactly "true".
            Document document = TxManager.Instance.LoadMatch(contentReference.MatchId, out mediaAreLocal);
            if (document == null)
            {
                return null;
            }
            PIMatch match = new PIMatch(m_presenterContext, document, mediaAreLocal);
            // Each record whose MatchIds holds the match's id becomes an owner, resolved through
            // the global cache by a local-pool reference (PIMatch.LocalPoolId, record id).
            foreach (LocalCollectionRecord record in records.Where(c => c.MatchIds.Contains(match.Id)))
            {
                match.OwnerCollectionList.Add((IPresenterItemCollection)m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, record.Id)));
            }
            // Extensions go on the whole tree before it is narrowed, so a returned scene or
            // segment already has its extension.
            AttachExtensions(match, bCreateExtension);
            return FindInMatch(match, contentReference);
        }

        public IPresenterItemMatch CreateTempMatch(bool bCreateExtension)
        {
            return CreateTempMatch(bCreateExtension, DateTimeOffset.UtcNow);
        }

        /// <summary>
        /// A new match of the device's own collection (its callers' collection -1).
        /// </summary>
        public IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate)
        {
            return CreateTempMatch(bCreateExtension, createdDate, PICollection.DefaultLocalCollectionId);
        }

        public IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate, long collectionId)
        {
            return CreateTempMatch(bCreateExtension, createdDate, new long[] { collectionId });
        }

        /// <summary>
        /// A new match with the next free id of the store and its own media folder, not saved
        /// until UpdateDB; the local collections of collectionIds own it (they take it when it is
        /// saved).
        /// </summary>
        public IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate, IEnumerable<long> collectionIds)
        {
            // The id is reserved before any document exists, so two temp matches made in a row get
            // different ids even though neither is saved yet.
            long id = TxManager.Instance.CreateMatchId();
            Document document = new Document()
            {
                Id = id,
                Uuid = Guid.NewGuid(),
                ModifiedDate = createdDate.UtcDateTime,
                MediaRootDir = String.Format("match{0}", id)
            };
            // A new match's media are on this device, so mediaAreLocal is true.
            PIMatch match = new PIMatch(m_presenterContext, document, true);
            if (DefaultNameSetterForPIMatch != null)
            {
                match.Name = DefaultNameSetterForPIMatch(match);
            }
            foreach (long collectionId in collectionIds)
            {
                // The "as" cast turns a missing item, or one that is not a PICollection, into
                // null, and the check below skips that id.
                PICollection collection = m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, collectionId)) as PICollection;
                if (collection != null)
                {
                    match.OwnerCollectionList.Add(collection);
                }
            }
            AttachExtension(match, bCreateExtension);
            return match;
        }

        public IPresenterItemScene CreateTempScene(bool bCreateExtension)
        {
            // The scene starts with an empty DeviceTrackList, because the scene resource managers
            // add their device tracks to that list.
            PIScene scene = new PIScene(m_presenterContext, new Scene() { DeviceTracks = new DeviceTrackList() });
            if (DefaultNameSetterForPIScene != null)
            {
                scene.Name = DefaultNameSetterForPIScene(scene);
            }
            AttachExtension(scene, bCreateExtension);
            return scene;
        }

        public IPresenterItemSegment CreateTempSegment(bool bCreateExtension)
        {
            // Unlike CreateTempScene, no default name setter is applied here.
            PISegment segment = new PISegment(m_presenterContext, new Segment());
            AttachExtension(segment, bCreateExtension);
            return segment;
        }

        public IPresenterItemSegment CreateSegment(IPresenterItemScene scene, long cueIn, long cueOut, string name)
        {
            // The extension is always created here, whatever the factory's callers pass elsewhere.
            PISegment segment = new PISegment(m_presenterContext, new Segment() { CueIn = cueIn, CueOut = cueOut, Name = name });
            AttachExtension(segment, true);
            // The segment joins the scene before its date is set, so under PresenterItemBase's
            // ModifiedDate the date is written through to its parent.
            scene.AddSegment(segment);
            segment.ModifiedDate = DateTime.UtcNow;
            // The default name is used only when no name was given, and only after the segment is
            // in its scene, so the setter can see its place.
            if (String.IsNullOrEmpty(name) && DefaultNameSetterForPISegment != null)
            {
                segment.Name = DefaultNameSetterForPISegment(segment);
            }
            return segment;
        }

        /// <summary>
        /// The local library has no search of segments (its lists are of matches).
        /// </summary>
        public ISmartPlaylist CreateSegmentSmartPlaylist(long channelId, long collectionId, SearchContext searchContext, int totalItemsCount, SegmentSearchInfo[] firstPageSegmentList, bool bCreateExtension)
        {
            throw new NotSupportedException("The local presenter has no segment search");
        }

        public IStoryboard CreateStoryboard(IPresenterItemMatch container, bool bCreateExtension)
        {
            throw new NotSupportedException("The local presenter has no storyboards");
        }

        /// <summary>
        /// A storyboard built in its own drawing document (a split-screen composition), kept in
        /// memory.
        /// </summary>
        public IDirectStoryboard CreateDirectStoryboard(bool bCreateExtension)
        {
            PIDirectStoryboard storyboard = new PIDirectStoryboard(m_presenterContext);
            AttachExtension(storyboard, bCreateExtension);
            return storyboard;
        }

        /// <summary>
        /// A match read from a document file (its Document element), not put in the store.
        /// </summary>
        public IPresenterItemMatch LoadMatch(string serializationFile, bool bCreateExtension)
        {
            // The file is read straight into a Document, with no MediaAreLocal wrapper and no
            // owner collections, and the match is treated as having local media.
            Document document = new Document();
            using (XmlReader reader = XmlReader.Create(serializationFile))
            {
                document.ReadXml(reader);
            }
            PIMatch match = new PIMatch(m_presenterContext, document, true);
            AttachExtensions(match, bCreateExtension);
            return match;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// A match reference returns the match itself. Otherwise the scene is found by SceneId, and
        /// then the segment by SegmentId; for example, scene 3 and segment 5 gives segment 5 of
        /// scene 3, or null if either one is missing.
        /// </summary>
        private static IPresenterItem FindInMatch(PIMatch match, DCPReference contentReference)
        {
            if (contentReference.IsMatch)
            {
                return match;
            }
            IPresenterItemScene scene = match.SceneList.FirstOrDefault(s => s.Id == contentReference.SceneId);
            // A missing scene gives null even for a segment reference, so SegmentList is never
            // read on null.
            if (scene == null || contentReference.IsScene)
            {
                return scene;
            }
            return scene.SegmentList.FirstOrDefault(s => s.Id == contentReference.SegmentId);
        }

        private void AttachExtensions(PIMatch match, bool bCreateExtension)
        {
            AttachExtension(match, bCreateExtension);
            foreach (IPresenterItemScene scene in match.SceneList)
            {
                AttachExtension(scene, bCreateExtension);
                foreach (IPresenterItemSegment segment in scene.SegmentList)
                {
                    AttachExtension(segment, bCreateExtension);
                }
            }
        }

        private void AttachExtension(IPresenterItem item, bool bCreateExtension)
        {
            // When both conditions hold, any extension the item already has is replaced.
            if (bCreateExtension && PresenterItemExtensionFactory != null)
            {
                item.Extension = PresenterItemExtensionFactory.CreateExtension(item);
            }
        }
        #endregion
    }
}
