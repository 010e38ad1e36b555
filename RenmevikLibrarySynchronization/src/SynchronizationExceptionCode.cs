namespace Renmevik.Library.Synchronization
{
   /// <summary>
   /// Why a synchronization job could not bring its item in step.
   /// </summary>
   public enum SynchronizationExceptionCode
   {
      LocalCollectionIsLocked,
      LocalDocumentIsLocked,
      LocalDocumentHasBeenDeleted
   }
}
