using System;
using System.Collections.Generic;
using Renmevik.Library;
using Renmevik.Library.Base;
using Renmevik.Library.Synchronization;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// The library (content store) side of a session: its element factory, the documents it keeps
    /// and what it knows of their synchronization with the back-end (the snapshot times of the
    /// running synchronization, the remote ids and times of each collection and document).
    /// </summary>
    public interface ILibrarySession
    {
        IElementFactory Factory { get; }

        /// <summary>The back-end's time of the collection snapshot of the running synchronization.</summary>
        DateTimeOffset CollectionSnapshotTimestamp { get; set; }

        /// <summary>The back-end's time of the document snapshot of the running synchronization.</summary>
        DateTimeOffset DocumentSnapshotTimestamp { get; set; }

        /// <summary>
        /// The collections (snapshot ItemType 1) or documents (0) of the library that differ from
        /// the back-end's snapshot, with how they differ.
        /// </summary>
        List<ItemLocalSynchInfo> EvalLocalFullSynchStatus(long accountId, SynchSnapshot snapshot);

        /// <summary>Records that the library is in step with the snapshot.</summary>
        void MarkSynchronizationTimestamp(long accountId, SynchSnapshot snapshot);

        /// <summary>
        /// Records a collection as in step with the back-end at the time; with the back-end's
        /// answer to its creation, also its remote id.
        /// </summary>
        void UpdateCollectionWithSynchData(int collectionId, DateTime synchronizationTime, CollUploadUpdateSynchData synchData);

        /// <summary>Records a document as in step with the back-end, with its remote id and collections.</summary>
        void UpdateDocumentWithSynchData(IDocument document, DocUploadUpdateSynchData synchData);

        /// <summary>The collections of a document: local collection id to remote collection id.</summary>
        Dictionary<long, long> GetCollectionIdMappingForDocument(long documentId);

        /// <summary>A document read from its XML form, kept by no store.</summary>
        IDocument CreateFreeDocumentFromCoreBaseString(string serializedDocument);

        /// <summary>Gives a document read from the back-end the local identity (id, media root) of the document it updates.</summary>
        void UpdateSynchronizedDocument(int documentId, IDocument document);

        /// <summary>Saves a document to the store.</summary>
        void Commit(IDocument document, DocumentFastUpdateHint hint);
    }
}
