namespace Renmevik.Library.Synchronization
{
   /// <summary>
   /// What a synchronization job does, and on which side: "Local" jobs change the device's library,
   /// "Remote" jobs the back-end's.
   /// </summary>
   public enum SynchronizationJobType
   {
      LocalCollectionToCreate,
      LocalCollectionToUpdate,
      LocalCollectionToDelete,
      LocalDocumentToCreate,
      LocalDocumentToUpdate,
      LocalDocumentToDelete,
      RemoteCollectionToCreate,
      RemoteCollectionToUpdate,
      RemoteCollectionToDelete,
      RemoteDocumentToCreate,
      RemoteDocumentToUpdate,
      RemoteDocumentToDelete,
      DocumentOwnershipToUpdate,
      LocalMediaToDownload,
      LocalMediaToDelete,
      MediaToDownload = LocalMediaToDownload
   }
}
