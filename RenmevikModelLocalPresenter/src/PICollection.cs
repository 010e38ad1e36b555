using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// A collection of the local library, bound to its record in the local store (TxManager);
    /// UpdateDB saves the record.
    /// </summary>
    public class PICollection : PresenterItemBase, IPresenterItemCollection, IPresenterItemSynchronization
    {
        #region Fields
        private readonly LocalCollectionRecord m_record;
        private int m_lockCount;
        #endregion

        public PICollection(IPresenterContext presenterContext, LocalCollectionRecord record)
            : base(presenterContext)
        {
            m_record = record;
        }

        #region Static members
        /// <summary>
        /// The remote id of a collection that has none on the server.
        /// </summary>
        public const long DefaultRemoteDBId = -1;

        /// <summary>
        /// The id of the device's own collection (named DefaultLocalCollectionNameStatic), which
        /// holds the videos picked or recorded on the device and is not synchronized; the
        /// application's callers name it by -1. It is made when first asked for, and stored once it
        /// holds a video.
        /// </summary>
        public const long DefaultLocalCollectionId = -1;

        /// <summary>
        /// Reads the collection of the cache again from the store, after the store's record was
        /// changed (by a synchronization).
        /// </summary>
        public static void UpdateSynchronizedCollection(IPresenterContext presenterContext, long collectionId)
        {
            PICollection collection = presenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindPresenterItem(new DCPReference(PIMatch.LocalPoolId, collectionId)) as PICollection;
            LocalCollectionRecord record = TxManager.Instance.LoadCollections().FirstOrDefault(c => c.Id == collectionId);
            if (collection != null && record != null)
            {
                // The matches first: a new name or description saves the whole record.
                collection.RemoteDBId = record.RemoteDBId;
                collection.MatchIds.Clear();
                collection.MatchIds.AddRange(record.MatchIds);
                collection.Name = record.Name;
                collection.Description = record.Description;
            }
        }

        /// <summary>
        /// The name the application gives the default local collection.
        /// </summary>
        public static string DefaultLocalCollectionNameStatic { get; set; }

        /// <summary>
        /// Maps server collection ids to the ids of the local collections bound to them; ids of
        /// collections the store does not hold are left out.
        /// </summary>
        public static Dictionary<long, long> GetRemoteCollIdsToLocalMap(IEnumerable<long> remoteCollIds)
        {
            Dictionary<long, long> map = new Dictionary<long, long>();
            List<LocalCollectionRecord> collections = TxManager.Instance.LoadCollections();
            foreach (long remoteCollId in remoteCollIds)
            {
                LocalCollectionRecord collection = collections.FirstOrDefault(c => c.RemoteDBId == remoteCollId);
                if (collection != null)
                {
                    map[remoteCollId] = collection.Id;
                }
            }
            return map;
        }
        #endregion

        #region Properties
        public long RemoteDBId
        {
            get { return m_record.RemoteDBId; }
            set { SetDocumentValue(m_record.RemoteDBId, value, v => m_record.RemoteDBId = v, "RemoteDBId"); }
        }

        /// <summary>
        /// The ids of the collection's matches.
        /// </summary>
        public List<long> MatchIds
        {
            get { return m_record.MatchIds; }
        }

        public bool IsLocked
        {
            get { return m_lockCount > 0; }
        }

        /// <summary>
        /// True once the collection is bound to a collection on the server.
        /// </summary>
        public bool IsSynchronized
        {
            get { return RemoteDBId > 0; }
        }

        /// <summary>
        /// Sets the collection from its server copy (a synchronization) and saves it.
        /// </summary>
        public Renmevik.LibraryCore.WebServices.CollectionFullSynchData CollectionFullSynchData
        {
            set { UpdateSynchronizedCollection(value); }
        }
        #endregion

        #region IPresenterItem Members
        public override long Id
        {
            get { return m_record.Id; }
        }

        public override string Name
        {
            get { return m_record.Name; }
            set { SetDocumentValue(m_record.Name, value, v => { m_record.Name = v; SaveRecord(); }, "Name"); }
        }

        public override string Description
        {
            get { return m_record.Description; }
            set { SetDocumentValue(m_record.Description, value, v => { m_record.Description = v; SaveRecord(); }, "Description"); }
        }

        public override DCPReference ContentReference
        {
            get { return new DCPReference(PIMatch.LocalPoolId, Id); }
        }

        public override IPresenterItem Parent
        {
            get { return null; }
        }

        public override KeywordList KeywordList
        {
            get { return null; }
        }

        public override string Thumbnail
        {
            get { return null; }
        }

        public override int GetChildCount()
        {
            return MatchIds.Count;
        }

        public override IPresenterItem GetChild(int index)
        {
            return PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, Id, MatchIds[index]));
        }
        #endregion

        #region IPresenterItemSynchronization Members
        public bool HasBeenSynchronized
        {
            get { return IsSynchronized; }
        }

        public bool IsInSyncCollection
        {
            get { return IsSynchronized; }
        }

        /// <summary>
        /// The server collection the collection is bound to, in the account's channel.
        /// </summary>
        public DCPReference RemoteContentReference
        {
            get { return new DCPReference(TxManager.Instance.PersonalChannelId, RemoteDBId); }
        }
        #endregion

        #region IPresenterItemCollection Members
        /// <summary>
        /// A local collection is in no channel of the server.
        /// </summary>
        public IPresenterItemChannel ParentChannel
        {
            get { return null; }
        }

        /// <summary>
        /// A local collection has no web page.
        /// </summary>
        public string WebUrl
        {
            get { return null; }
        }

        public string LimitedSharingUrl
        {
            get { return null; }
        }

        public bool HasPublicReadAccess
        {
            get { return false; }
        }

        public bool IsBrowsable
        {
            get { return true; }
        }

        /// <summary>
        /// The owner of the device owns its local collections: matches can be removed, not
        /// promoted (promotion is a channel's).
        /// </summary>
        public UserCollectionRights UserCollectionBond
        {
            get { return new UserCollectionRights() { CanPromoteMatch = false, CanRemoveMatch = true }; }
        }

        public List<long> PromotionalMatchIdList
        {
            get { return null; }
        }

        public void UpdatePromotionalMatchIdList(long[] matchIdList, bool promoted)
        {
            throw new NotSupportedException("Local collections have no promoted matches");
        }

        /// <summary>
        /// Removes the collection from the local store and from the cache of its presenter
        /// context.
        /// </summary>
        public void DeleteCollection()
        {
            State = PresenterItemStateEnum.Deleting;
            TxManager.Instance.DeleteCollection(Id);
            if (PresenterContext != null && PresenterContext.GlobalCacheManager != null)
            {
                PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.RemovePresenterItem(this);
            }
            State = PresenterItemStateEnum.Deleted;
        }
        #endregion

        #region Methods
        public void AquireLock()
        {
            m_lockCount++;
        }

        public void ReleaseLock()
        {
            if (m_lockCount > 0)
            {
                m_lockCount--;
            }
        }

        /// <summary>
        /// Takes the server copy's id and texts and saves the collection.
        /// </summary>
        public void UpdateSynchronizedCollection(Renmevik.LibraryCore.WebServices.CollectionFullSynchData synchData)
        {
            RemoteDBId = synchData.Id;
            Name = synchData.Name;
            Description = synchData.Description;
            UpdateDB(PresenterItemPropertyEnum.None);
        }

        /// <summary>
        /// Saves the collection's record to the local store.
        /// </summary>
        public void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination)
        {
            TxManager.Instance.SaveCollection(m_record);
        }

        /// <summary>
        /// A renamed (or described) collection of the store is saved at once.
        /// </summary>
        private void SaveRecord()
        {
            TxManager.Instance.SaveCollection(m_record);
        }
        #endregion
    }
}
