namespace Renmevik.Library.Synchronization
{
   /// <summary>
   /// The kind of discrepancy a reconciliation found for an item, named after the side it was found
   /// on: LocalToCreate is an item created on the device and not yet on the back-end, RemoteToCreate
   /// one created on the back-end and not yet on the device, and so on.
   /// </summary>
   public enum ReconciliationType
   {
      LocalToCreate,
      LocalToUpdate,
      LocalToDelete,
      RemoteToCreate,
      RemoteToUpdate,
      RemoteToDelete
   }
}
