namespace Renmevik.Library.Synchronization
{
   using System.Collections.Generic;

   /// <summary>
   /// Insures prioritization of job submission per session based on their type
   /// </summary>
   public class SynchronizationJobPrioritizer : IComparer<JobItem>
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="SynchronizationJobPrioritizer"/> class.
      /// </summary>
      internal SynchronizationJobPrioritizer()
      {
      }
      #endregion Constructors

      #region IComparer<JobItem>

      /// <summary>
      /// Compares two jobItems according to a predifined logic
      /// </summary>
      /// <param name="x">One jobItem</param>
      /// <param name="y">The other jobItem</param>
      /// <returns>1 if x is less priority, -1 if y is less priority</returns>
      public int Compare(JobItem x, JobItem y)
      {
         // A local action goes before a reconciliation job
         if (x.Initiator == SynchronizationJobInitiator.LocalAction && y.Initiator == SynchronizationJobInitiator.Reconciliation)
         {
            // The initiator outranks the job type, so a user's download or removal runs ahead of
            // any reconciliation job.
            return -1;
         }

         if (x.Initiator == SynchronizationJobInitiator.Reconciliation && y.Initiator == SynchronizationJobInitiator.LocalAction)
         {
            return 1;
         }

         // anything that is a creation should go before any deletion so that one job is created to fix a
         // missing collection and one is created to record that its child was deleted. In this case,
         // the collection will be out of sync after it is created and a new rech will happen next time
         // For instance :
         // - Delete CI on remote AND change CI name locally will generate 2 jobs
         // - SyncStatus on CI would be LocalAndRemotheBothEdited
         // - Local update + Local Delete...
         // - There would be two reconcilition jobs - create remote and delete remote and therefore an available attempt to recreate the
         // desired local item with a newly assigned DBId
         if (this.IsCreationJob(x) && this.IsDeletionJob(y))
         {
            // Creating before deleting lets a delete and a create made for one item both run, so
            // the item can be recreated with a new DBId.
            return -1;
         }

         if (this.IsDeletionJob(x) && this.IsCreationJob(y))
         {
            return 1;
         }

         // anything that is a creation should go before the metadata update of the document ownership in case the new
         // owner is a newly added collection item
         if (this.IsCreationJob(x) && y.JobType == SynchronizationJobType.DocumentOwnershipToUpdate)
         {
            // Ownership updates wait for creations, since the new owner may be a collection that
            // is being created.
            return -1;
         }

         if (x.JobType == SynchronizationJobType.DocumentOwnershipToUpdate && this.IsCreationJob(y))
         {
            return 1;
         }

         // the metadata update of the document ownership should go before anything that is a deletion
         if (this.IsDeletionJob(x) && y.JobType == SynchronizationJobType.DocumentOwnershipToUpdate)
         {
            // Ownership updates come before deletions, so document links are updated before
            // collections are removed.
            return 1;
         }

         if (x.JobType == SynchronizationJobType.DocumentOwnershipToUpdate && this.IsDeletionJob(y))
         {
            return -1;
         }

         // Within creates
         if (x.JobType == SynchronizationJobType.LocalCollectionToCreate && y.JobType == SynchronizationJobType.LocalDocumentToCreate)
         {
            // Collections are created before documents so a new document can link to its parent.
            return -1;
         }

         if (x.JobType == SynchronizationJobType.LocalDocumentToCreate && y.JobType == SynchronizationJobType.LocalCollectionToCreate)
         {
            return 1;
         }

         if (x.JobType == SynchronizationJobType.RemoteCollectionToCreate && y.JobType == SynchronizationJobType.RemoteDocumentToCreate)
         {
            return -1;
         }

         if (x.JobType == SynchronizationJobType.RemoteDocumentToCreate && y.JobType == SynchronizationJobType.RemoteCollectionToCreate)
         {
            return 1;
         }

         // within deletions
         if (x.JobType == SynchronizationJobType.RemoteDocumentToDelete && y.JobType == SynchronizationJobType.RemoteCollectionToDelete)
         {
            // Documents are deleted before their collections, the reverse of creation.
            return -1;
         }

         if (x.JobType == SynchronizationJobType.RemoteCollectionToDelete && y.JobType == SynchronizationJobType.RemoteDocumentToDelete)
         {
            return 1;
         }

         if (x.JobType == SynchronizationJobType.LocalDocumentToDelete && y.JobType == SynchronizationJobType.LocalCollectionToDelete)
         {
            return -1;
         }

         if (x.JobType == SynchronizationJobType.LocalCollectionToDelete && y.JobType == SynchronizationJobType.LocalDocumentToDelete)
         {
            return 1;
         }
 
         // last resort : the earliest submitted job is prioritized
         if (x.SubmissionTime < y.SubmissionTime)
         {
            return -1;
         }

         return 1;
      }
      #endregion IComparer<JobItem>

      #region Protected methods

      /// <summary>
      /// Returns true if the job is a deletion job, false otherwise
      /// </summary>
      /// <param name="jobItem">The job to check</param>
      /// <returns></returns>
      protected bool IsDeletionJob(JobItem jobItem)
      {
         // Only the four delete types count; update and ownership jobs are neither creations nor
         // deletions.
         switch (jobItem.JobType)
         {
            case SynchronizationJobType.LocalCollectionToDelete:
            case SynchronizationJobType.LocalDocumentToDelete:
            case SynchronizationJobType.RemoteCollectionToDelete:
            case SynchronizationJobType.RemoteDocumentToDelete:
               return true;

            default:
               break;
         }

         return false;
      }

      /// <summary>
      /// Returns true if the job is a creation job, false otherwise
      /// </summary>
      /// <param name="jobItem">The job to check</param>
      /// <returns></returns>
      protected bool IsCreationJob(JobItem jobItem)
      {
         switch (jobItem.JobType)
         {
            case SynchronizationJobType.LocalCollectionToCreate:
            case SynchronizationJobType.LocalDocumentToCreate:
            case SynchronizationJobType.RemoteCollectionToCreate:
            case SynchronizationJobType.RemoteDocumentToCreate:
               return true;

            default:
               break;
         }

         return false;
      }
      #endregion Protected methods
   }
}
