namespace Renmevik.Library.Synchronization
{
   using System.Collections.Generic;

   /// <summary>
   /// One collection or document of the local library that differs from the back-end's snapshot:
   /// its local and remote database ids, how it differs, and, for a document, the collections it
   /// belongs to on both sides.
   /// </summary>
   public class ItemLocalSynchInfo
   {
      /// <summary>
      /// How the item differs: created, edited or deleted on the device (Local...) or on the
      /// back-end (Remote...) since the last synchronization, or edited on both.
      /// </summary>
      public enum SynchStatusEnum
      {
         LocalCreatedNotSynched,
         LocalMustBeUpdated,
         LocalDeleted,
         RemoteCreatedNotSynched,
         RemoteEdited,
         RemoteDeleted,
         LocalAndRemoteBothEdited
      }

      /// <summary>
      /// A collection the document belongs to, by its local and its remote id.
      /// </summary>
      public class CollectionLink
      {
         public long LocalCollectionId { get; set; }
         public long RemoteCollectionId { get; set; }
      }

      public long LocalDBId { get; set; }

      public long RemoteDBId { get; set; }

      public SynchStatusEnum SynchStatus { get; set; }

      public List<CollectionLink> CollectionLinks { get; set; }
   }
}
