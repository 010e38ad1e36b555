namespace Renmevik.Library.Synchronization
{
   using System;
   using System.Collections.Generic;
   using System.Globalization;
   using System.IO;
   using System.Linq;
   using System.Text;
   using System.Xml;
   using System.Xml.Linq;

   using Renmevik.Library;
   using Renmevik.Library.Base;
   using Renmevik.LibraryCore.WebServices;
   using Renmevik.Model.LocalPresenter;
   using Renmevik.Model.Session;

   /// <summary>
   /// The library session of the device's local library (the store of TxManager). Besides the
   /// store's documents, it keeps what the synchronization needs (synchronization.xml beside the
   /// store): for each collection and document in step with the back-end, its remote id, the
   /// back-end's time of its last change then, and what it was like locally then (a collection's
   /// texts, a document's modification date), so that a later snapshot tells what changed on each
   /// side.
   /// </summary>
   public class LocalLibrarySession : ILibrarySession
   {
      #region Constants
      private const string StateFileName = "synchronization.xml";
      private const int DocumentItemType = 0;
      private const int CollectionItemType = 1;
      #endregion

      #region Member Variables
      private IElementFactory m_factory;
      private readonly object m_lock = new object();
      private readonly object m_factoryLock = new object();
      #endregion

      #region ILibrarySession members

      /// <summary>
      /// The presenter's element factory (made on first use, over the local store's media
      /// manager): the image resource and data source tracks added to local scenes, and the
      /// drawings, get their LibraryExtension wrappers. Its own lock: a match loaded under the
      /// TxManager's lock asks for it while a synchronization holds the session's lock and waits
      /// for the TxManager's.
      /// </summary>
      public IElementFactory Factory
      {
         get
         {
            lock (this.m_factoryLock)
            {
               if (this.m_factory == null)
               {
                  this.m_factory = new Renmevik.Model.LibraryExtension.DocumentDeserializerFactory(TxManager.Instance.MediaManager);
               }
               return this.m_factory;
            }
         }
      }

      public DateTimeOffset CollectionSnapshotTimestamp { get; set; }

      public DateTimeOffset DocumentSnapshotTimestamp { get; set; }

      /// <summary>
      /// Compares the local collections or documents with the snapshot: an item never sent is
      /// LocalCreatedNotSynched, one the back-end no longer has RemoteDeleted, one changed since it
      /// was in step LocalMustBeUpdated, RemoteEdited or both; an item in step once and gone
      /// locally is LocalDeleted; a back-end item the device never had is RemoteCreatedNotSynched.
      /// </summary>
      public List<ItemLocalSynchInfo> EvalLocalFullSynchStatus(long accountId, SynchSnapshot snapshot)
      {
         lock (this.m_lock)
         {
            List<SynchRecord> records = this.LoadRecords().Where(r => r.AccountId == accountId && r.ItemType == snapshot.ItemType).ToList();
            List<LocalItem> localItems = this.GetLocalItems(snapshot.ItemType);
            Dictionary<long, SynchItemInfo> remoteItems = snapshot.Items.Where(i => !i.IsDeleted).ToDictionary(i => i.RemoteDBId);
            List<ItemLocalSynchInfo> discrepancies = new List<ItemLocalSynchInfo>();

            foreach (LocalItem local in localItems)
            {
               SynchRecord record = records.FirstOrDefault(r => r.LocalId == local.Id);
               SynchItemInfo remote;
               ItemLocalSynchInfo.SynchStatusEnum status;
               if (local.RemoteDBId <= 0)
               {
                  status = ItemLocalSynchInfo.SynchStatusEnum.LocalCreatedNotSynched;
               }
               else if (!remoteItems.TryGetValue(local.RemoteDBId, out remote))
               {
                  status = ItemLocalSynchInfo.SynchStatusEnum.RemoteDeleted;
               }
               else
               {
                  if (record == null)
                  {
                     continue;
                  }
                  bool localEdited = record.Fingerprint != local.Fingerprint;
                  bool remoteEdited = remote.ModifiedUTC.Ticks > record.RemoteModifiedUTC.Ticks;
                  if (localEdited && remoteEdited)
                     status = ItemLocalSynchInfo.SynchStatusEnum.LocalAndRemoteBothEdited;
                  else if (localEdited)
                     status = ItemLocalSynchInfo.SynchStatusEnum.LocalMustBeUpdated;
                  else if (remoteEdited)
                     status = ItemLocalSynchInfo.SynchStatusEnum.RemoteEdited;
                  else
                     continue;
               }
               discrepancies.Add(new ItemLocalSynchInfo { LocalDBId = local.Id, RemoteDBId = System.Math.Max(local.RemoteDBId, 0), SynchStatus = status, CollectionLinks = local.CollectionLinks });
            }

            foreach (SynchRecord record in records)
            {
               if (!localItems.Any(l => l.Id == record.LocalId) && remoteItems.ContainsKey(record.RemoteId))
               {
                  discrepancies.Add(new ItemLocalSynchInfo { LocalDBId = record.LocalId, RemoteDBId = record.RemoteId, SynchStatus = ItemLocalSynchInfo.SynchStatusEnum.LocalDeleted, CollectionLinks = this.LinksOfRemote(remoteItems[record.RemoteId]) });
               }
            }

            foreach (SynchItemInfo remote in remoteItems.Values)
            {
               if (!localItems.Any(l => l.RemoteDBId == remote.RemoteDBId) && !records.Any(r => r.RemoteId == remote.RemoteDBId))
               {
                  discrepancies.Add(new ItemLocalSynchInfo { LocalDBId = 0, RemoteDBId = remote.RemoteDBId, SynchStatus = ItemLocalSynchInfo.SynchStatusEnum.RemoteCreatedNotSynched, CollectionLinks = this.LinksOfRemote(remote) });
               }
            }
            return discrepancies;
         }
      }

      /// <summary>
      /// Records that the library is in step with the snapshot: each local item linked to one of
      /// its items is kept as it is now, with the later of the recorded and the snapshot's change
      /// time; items gone locally are forgotten.
      /// </summary>
      public void MarkSynchronizationTimestamp(long accountId, SynchSnapshot snapshot)
      {
         lock (this.m_lock)
         {
            List<SynchRecord> records = this.LoadRecords();
            List<LocalItem> localItems = this.GetLocalItems(snapshot.ItemType);
            records.RemoveAll(r => r.AccountId == accountId && r.ItemType == snapshot.ItemType && !localItems.Any(l => l.Id == r.LocalId));
            foreach (LocalItem local in localItems)
            {
               SynchItemInfo remote = snapshot.Items.FirstOrDefault(i => i.RemoteDBId == local.RemoteDBId && !i.IsDeleted);
               if (local.RemoteDBId <= 0 || remote == null)
               {
                  continue;
               }
               SynchRecord record = this.FindOrAddRecord(records, accountId, snapshot.ItemType, local.Id);
               record.RemoteId = local.RemoteDBId;
               record.RemoteModifiedUTC = new DateTime(System.Math.Max(record.RemoteModifiedUTC.Ticks, remote.ModifiedUTC.Ticks), DateTimeKind.Utc);
               record.Fingerprint = local.Fingerprint;
            }
            this.SaveRecords(records, accountId, snapshot);
         }
      }

      /// <summary>
      /// Records a collection as in step at the given time; with the back-end's answer to its
      /// creation, it also takes the remote id given.
      /// </summary>
      public void UpdateCollectionWithSynchData(int collectionId, DateTime synchronizationTime, CollUploadUpdateSynchData synchData)
      {
         lock (this.m_lock)
         {
            LocalCollectionRecord collection = TxManager.Instance.LoadCollections().FirstOrDefault(c => c.Id == collectionId);
            if (collection == null)
            {
               throw new InvalidOperationException(string.Format("LocalLibrarySession: no local collection {0}", collectionId));
            }
            if (synchData != null)
            {
               collection.RemoteDBId = synchData.CollectionId;
               TxManager.Instance.SaveCollection(collection);
            }
            List<SynchRecord> records = this.LoadRecords();
            SynchRecord record = this.FindOrAddRecord(records, TxManager.Instance.AccountId, CollectionItemType, collectionId);
            record.RemoteId = collection.RemoteDBId;
            record.RemoteModifiedUTC = synchData != null ? synchData.ModifiedUTC : synchronizationTime;
            record.Fingerprint = CollectionFingerprint(collection);
            this.SaveRecords(records, 0, null);
         }
      }

      /// <summary>
      /// Records a document as in step with the back-end's answer: it takes the remote id given
      /// and is saved.
      /// </summary>
      public void UpdateDocumentWithSynchData(IDocument document, DocUploadUpdateSynchData synchData)
      {
         lock (this.m_lock)
         {
            document.RemoteDBId = synchData.DocumentId;
            this.Commit(document, null);
            List<SynchRecord> records = this.LoadRecords();
            SynchRecord record = this.FindOrAddRecord(records, TxManager.Instance.AccountId, DocumentItemType, document.Id);
            record.RemoteId = synchData.DocumentId;
            record.RemoteModifiedUTC = synchData.ModifiedUTC;
            record.Fingerprint = DocumentFingerprint(document);
            this.SaveRecords(records, 0, null);
         }
      }

      public Dictionary<long, long> GetCollectionIdMappingForDocument(long documentId)
      {
         return TxManager.Instance.LoadCollections()
            .Where(c => c.MatchIds.Contains(documentId) && c.RemoteDBId > 0)
            .ToDictionary(c => c.Id, c => c.RemoteDBId);
      }

      public IDocument CreateFreeDocumentFromCoreBaseString(string serializedDocument)
      {
         Document document = new Document(this.Factory);
         using (XmlReader reader = XmlReader.Create(new StringReader(serializedDocument)))
         {
            reader.MoveToContent();
            document.ReadXml(reader);
         }
         return document;
      }

      /// <summary>
      /// Gives a document read from the back-end the id, uuid and media root of the local document
      /// it updates.
      /// </summary>
      public void UpdateSynchronizedDocument(int documentId, IDocument document)
      {
         bool mediaAreLocal;
         Document local = TxManager.Instance.LoadMatch(documentId, out mediaAreLocal);
         if (local == null)
         {
            throw new InvalidOperationException(string.Format("LocalLibrarySession: no local document {0}", documentId));
         }
         Document updated = (Document)document;
         updated.Id = documentId;
         updated.Uuid = local.Uuid;
         updated.MediaRootDir = local.MediaRootDir;
      }

      /// <summary>
      /// Saves a document to the store, keeping whether its media are on the device (a new
      /// document's are not: its video is fetched only when it is made available off line).
      /// </summary>
      public void Commit(IDocument document, DocumentFastUpdateHint hint)
      {
         bool mediaAreLocal = false;
         if (TxManager.Instance.MatchExists(document.Id))
         {
            TxManager.Instance.LoadMatch(document.Id, out mediaAreLocal);
         }
         TxManager.Instance.SaveMatch((Document)document, mediaAreLocal);
      }

      #endregion ILibrarySession members

      #region Private methods

      private static string CollectionFingerprint(LocalCollectionRecord collection)
      {
         return Convert.ToBase64String(Encoding.UTF8.GetBytes(collection.Name ?? string.Empty)) + ":" + Convert.ToBase64String(Encoding.UTF8.GetBytes(collection.Description ?? string.Empty));
      }

      private static string DocumentFingerprint(IDocument document)
      {
         return document.ModifiedDate.Ticks.ToString(CultureInfo.InvariantCulture);
      }

      private List<LocalItem> GetLocalItems(int itemType)
      {
         // The device's own collection, and a document only in it, stay on the device.
         List<LocalCollectionRecord> collections = TxManager.Instance.LoadCollections().Where(c => c.Id != PICollection.DefaultLocalCollectionId).ToList();
         if (itemType == CollectionItemType)
         {
            return collections.Select(c => new LocalItem { Id = c.Id, RemoteDBId = c.RemoteDBId, Fingerprint = CollectionFingerprint(c) }).ToList();
         }
         List<LocalItem> documents = new List<LocalItem>();
         foreach (long id in TxManager.Instance.GetMatchIds())
         {
            bool mediaAreLocal;
            Document document = TxManager.Instance.LoadMatch(id, out mediaAreLocal);
            if (document.RemoteDBId <= 0 && !collections.Any(c => c.MatchIds.Contains(id)))
            {
               continue;
            }
            documents.Add(new LocalItem
            {
               Id = id,
               RemoteDBId = document.RemoteDBId,
               Fingerprint = DocumentFingerprint(document),
               CollectionLinks = collections.Where(c => c.MatchIds.Contains(id))
                  .Select(c => new ItemLocalSynchInfo.CollectionLink { LocalCollectionId = c.Id, RemoteCollectionId = c.RemoteDBId }).ToList()
            });
         }
         return documents;
      }

      private List<ItemLocalSynchInfo.CollectionLink> LinksOfRemote(SynchItemInfo remote)
      {
         if (remote.CollectionIds == null)
         {
            return null;
         }
         Dictionary<long, long> localIds = PICollection.GetRemoteCollIdsToLocalMap(remote.CollectionIds);
         return remote.CollectionIds.Select(id => new ItemLocalSynchInfo.CollectionLink
         {
            RemoteCollectionId = id,
            LocalCollectionId = localIds.TryGetValue(id, out long localId) ? localId : -1
         }).ToList();
      }

      private SynchRecord FindOrAddRecord(List<SynchRecord> records, long accountId, int itemType, long localId)
      {
         SynchRecord record = records.FirstOrDefault(r => r.AccountId == accountId && r.ItemType == itemType && r.LocalId == localId);
         if (record == null)
         {
            record = new SynchRecord { AccountId = accountId, ItemType = itemType, LocalId = localId };
            records.Add(record);
         }
         return record;
      }

      private string StatePath
      {
         get { return Path.Combine(TxManager.Instance.LibraryPath, StateFileName); }
      }

      private List<SynchRecord> LoadRecords()
      {
         if (!File.Exists(this.StatePath))
         {
            return new List<SynchRecord>();
         }
         return XElement.Load(this.StatePath).Elements("Item").Select(e => new SynchRecord
         {
            AccountId = (long)e.Attribute("Account"),
            ItemType = (int)e.Attribute("ItemType"),
            LocalId = (long)e.Attribute("LocalId"),
            RemoteId = (long)e.Attribute("RemoteId"),
            RemoteModifiedUTC = new DateTime((long)e.Attribute("RemoteModifiedTicks"), DateTimeKind.Utc),
            Fingerprint = (string)e.Attribute("Fingerprint")
         }).ToList();
      }

      /// <summary>
      /// Writes the records, and the snapshot's time as the last synchronization of its item type
      /// when one is given.
      /// </summary>
      private void SaveRecords(List<SynchRecord> records, long accountId, SynchSnapshot markedSnapshot)
      {
         List<XElement> marks = File.Exists(this.StatePath) ? XElement.Load(this.StatePath).Elements("Mark").ToList() : new List<XElement>();
         if (markedSnapshot != null)
         {
            marks.RemoveAll(m => (long)m.Attribute("Account") == accountId && (int)m.Attribute("ItemType") == markedSnapshot.ItemType);
            marks.Add(new XElement("Mark", new XAttribute("Account", accountId), new XAttribute("ItemType", markedSnapshot.ItemType),
                                   new XAttribute("Time", markedSnapshot.SynchUTCTSRemote.ToString("o", CultureInfo.InvariantCulture))));
         }
         Directory.CreateDirectory(TxManager.Instance.LibraryPath);
         new XElement("Synchronization", marks, records.Select(r => new XElement("Item",
            new XAttribute("Account", r.AccountId),
            new XAttribute("ItemType", r.ItemType),
            new XAttribute("LocalId", r.LocalId),
            new XAttribute("RemoteId", r.RemoteId),
            new XAttribute("RemoteModifiedTicks", r.RemoteModifiedUTC.Ticks),
            new XAttribute("Fingerprint", r.Fingerprint ?? string.Empty)))).Save(this.StatePath);
      }

      #endregion Private methods

      #region Nested types

      /// <summary>
      /// An item of the library as it is now.
      /// </summary>
      private class LocalItem
      {
         public long Id;
         public long RemoteDBId;
         public string Fingerprint;
         public List<ItemLocalSynchInfo.CollectionLink> CollectionLinks;
      }

      /// <summary>
      /// An item as it was when last in step with the back-end.
      /// </summary>
      private class SynchRecord
      {
         public long AccountId;
         public int ItemType;
         public long LocalId;
         public long RemoteId;
         public DateTime RemoteModifiedUTC;
         public string Fingerprint;
      }

      #endregion Nested types
   }
}
