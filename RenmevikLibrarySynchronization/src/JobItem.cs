namespace Renmevik.Library.Synchronization
{
   using System;

   /// <summary>
   /// A synchronization job waiting in the scheduler's queue, with what the prioritizer orders it
   /// by.
   /// </summary>
   public class JobItem
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="JobItem"/> class.
      /// </summary>
      public JobItem(ISynchronizationJob job, SynchronizationJobType jobType, SynchronizationJobInitiator initiator, Guid sessionId, DateTime submissionTime)
      {
         this.Job = job;
         this.JobType = jobType;
         this.Initiator = initiator;
         this.SessionId = sessionId;
         this.SubmissionTime = submissionTime;
      }

      public ISynchronizationJob Job { get; private set; }

      public SynchronizationJobType JobType { get; private set; }

      public SynchronizationJobInitiator Initiator { get; private set; }

      public Guid SessionId { get; private set; }

      public DateTime SubmissionTime { get; private set; }
   }
}
