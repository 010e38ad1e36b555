namespace Renmevik.Library.Synchronization
{
   using Renmevik.Library.Base;
   using Renmevik.Library.Publishing;

   /// <summary>
   /// A synchronization job made of sub-jobs (its contractors), booked when it runs and run one
   /// after the other on its thread; the first one that fails fails the job with its error.
   /// </summary>
   public abstract class SynchronizationJobContractor : PublishingJobContractor, ISynchronizationJob
   {
      #region ISynchronizationJob Members

      public abstract SynchronizationJobType JobType { get; }

      public virtual long LocalId
      {
         get { return -1; }
      }

      public virtual long RemoteId
      {
         get { return -1; }
      }

      public virtual DCPReference LocalReference
      {
         get { return new DCPReference(); }
      }

      public virtual DCPReference RemoteReference
      {
         get { return new DCPReference(); }
      }

      #endregion
   }
}
