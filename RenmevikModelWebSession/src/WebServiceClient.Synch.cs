using System;
using System.ComponentModel;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The synchronization calls of the web service: the snapshot of a channel's collections or
    /// documents, and the calls that create, read, update and delete them for the device's
    /// library, with the uploader settings its conversions use. Each posts its arguments, named as
    /// here, to "{server}api/{Operation}"; the calls without a result complete with the plain
    /// System.ComponentModel.AsyncCompletedEventArgs.
    /// </summary>
    public partial class WebServiceClient
    {
        #region Snapshots

        /// <summary>The channel's collections (itemType 1) or documents (itemType 0) with their last change.</summary>
        public void GetLibraryItemSynchInfoAsync(long channelId, int itemType, string securityToken, object userState = null)
        {
            Invoke<SynchSnapshot>("GetLibraryItemSynchInfo", new { ChannelId = channelId, ItemType = itemType, SecurityToken = securityToken }, userState, e => GetLibraryItemSynchInfoCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<SynchSnapshot>> GetLibraryItemSynchInfoCompleted;

        #endregion

        #region Collections

        /// <summary>The collections of the ids, as a device copies them.</summary>
        public void GetCollectionForSynchronizationAsync(long[] collectionIds, string securityToken, object userState = null)
        {
            Invoke<CollectionFullSynchData[]>("GetCollectionForSynchronization", new { CollectionIds = collectionIds, SecurityToken = securityToken }, userState, e => GetCollectionForSynchronizationCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<CollectionFullSynchData[]>> GetCollectionForSynchronizationCompleted;

        /// <summary>Creates a collection of the device in the channel.</summary>
        public void AddSynchronizedCollectionAsync(long channelId, CollUploadSynchData collection, string securityToken, object userState = null)
        {
            Invoke<CollUploadUpdateSynchData>("AddSynchronizedCollection", new { ChannelId = channelId, Collection = collection, SecurityToken = securityToken }, userState, e => AddSynchronizedCollectionCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<CollUploadUpdateSynchData>> AddSynchronizedCollectionCompleted;

        /// <summary>Updates a collection from the device's copy.</summary>
        public void SynchronizeCollectionAsync(long collectionId, CollUploadSynchData collection, string securityToken, object userState = null)
        {
            Invoke<bool>("SynchronizeCollection", new { CollectionId = collectionId, Collection = collection, SecurityToken = securityToken }, userState, e => SynchronizeCollectionCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> SynchronizeCollectionCompleted;

        /// <summary>Deletes a collection that the device deleted, at the given time.</summary>
        public void DeleteSynchronizedCollectionAsync(long collectionId, string securityToken, DateTime modifiedUtc, object userState = null)
        {
            Invoke<bool>("DeleteSynchronizedCollection", new { CollectionId = collectionId, SecurityToken = securityToken, ModifiedUtc = modifiedUtc }, userState, e => DeleteSynchronizedCollectionCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> DeleteSynchronizedCollectionCompleted;

        #endregion

        #region Documents

        /// <summary>The document of the id, in its XML form.</summary>
        public void GetDocumentForSynchronizationAsync(long documentId, string securityToken, object userState = null)
        {
            Invoke<string>("GetDocumentForSynchronization", new { DocumentId = documentId, SecurityToken = securityToken }, userState, e => GetDocumentForSynchronizationCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<string>> GetDocumentForSynchronizationCompleted;

        /// <summary>Creates (no remote id yet) or updates a document from its XML form.</summary>
        public void SynchronizeDocumentAsync(string serializedDocument, string securityToken, bool directMediaUpload, object userState = null)
        {
            Invoke<DocUploadUpdateSynchData>("SynchronizeDocument", new { SerializedDocument = serializedDocument, SecurityToken = securityToken, DirectMediaUpload = directMediaUpload }, userState, e => SynchronizeDocumentCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<DocUploadUpdateSynchData>> SynchronizeDocumentCompleted;

        /// <summary>Deletes a document that the device deleted, at the given time.</summary>
        public void DeleteDocumentInPoolAsync(long documentId, string securityToken, DateTime modifiedUtc, object userState = null)
        {
            Invoke<bool>("DeleteDocumentInPool", new { DocumentId = documentId, SecurityToken = securityToken, ModifiedUtc = modifiedUtc }, userState, e => DeleteDocumentInPoolCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> DeleteDocumentInPoolCompleted;

        #endregion

        #region Uploader settings

        /// <summary>The encoding profiles and thumbnail settings that media uploaded to the channel are converted with.</summary>
        public void GetUploaderSettingsAsync(long channelId, string securityToken, object userState = null)
        {
            Invoke<UploaderSettings>("GetUploaderSettings", new { ChannelId = channelId, SecurityToken = securityToken }, userState, e => GetUploaderSettingsCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<UploaderSettings>> GetUploaderSettingsCompleted;

        #endregion
    }
}
