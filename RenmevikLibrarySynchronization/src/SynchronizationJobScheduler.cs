/*
 * Queues synchronization jobs and runs them one at a time on a background thread that the
 * constructor starts. Reconciliation jobs are grouped by session id. Between
 * StartReconciliationSubmission and EndReconciliationSubmission, that session's jobs are held in
 * the queue, so NextJob picks only from sessions whose submission has ended. The queue, sessions,
 * running job and counters are all guarded by m_lock. Monitor.Wait and PulseAll on that lock wake
 * the runner when a job is added or a submission ends. Completion events and Progress changes are
 * raised outside the lock.
 */
namespace Renmevik.Library.Synchronization
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Threading;

   using Renmevik.Common;
   using Renmevik.Component.ReporterLib;
   using Renmevik.Library.Base;
   using Renmevik.LibraryCore.WebServices;
   using Renmevik.Model.Presenter;
   using Renmevik.Model.Session;
   using Renmevik.Library.Synchronization.DocumentOwnershipToUpdate;
   using Renmevik.Library.Synchronization.LocalCollectionToCreate;
   using Renmevik.Library.Synchronization.LocalCollectionToDelete;
   using Renmevik.Library.Synchronization.LocalCollectionToUpdate;
   using Renmevik.Library.Synchronization.LocalDocumentToCreate;
   using Renmevik.Library.Synchronization.LocalDocumentToDelete;
   using Renmevik.Library.Synchronization.LocalDocumentToUpdate;
   using Renmevik.Library.Synchronization.LocalMediaToDelete;
   using Renmevik.Library.Synchronization.LocalMediaToDownload;
   using Renmevik.Library.Synchronization.RemoteCollectionToCreate;
   using Renmevik.Library.Synchronization.RemoteCollectionToDelete;
   using Renmevik.Library.Synchronization.RemoteCollectionToUpdate;
   using Renmevik.Library.Synchronization.RemoteDocumentToCreate;
   using Renmevik.Library.Synchronization.RemoteDocumentToDelete;
   using Renmevik.Library.Synchronization.RemoteDocumentToUpdate;

   /// <summary>
   /// Runs synchronization jobs one at a time on its own thread, the next one always the first by
   /// the SynchronizationJobPrioritizer. A reconciliation item becomes the job of its side: an
   /// item found on the device (Local...) is brought to the back-end by a Remote... job, one found
   /// on the back-end (Remote...) to the device by a Local... job. A session completes when its
   /// submission has ended and all its jobs ran, with errors when one did not complete.
   /// </summary>
   public class SynchronizationJobScheduler : BindableObject, ISynchronizationJobScheduler
   {
      #region Member Variables
      private readonly IPresenterContext m_localPresenterContext;
      private readonly ISessionContext m_remoteSessionContext;
      private readonly IComponentLogger m_logger;
      /// <summary>
      /// Orders queued items in NextJob; a lower Compare result runs first.
      /// </summary>
      private readonly SynchronizationJobPrioritizer m_prioritizer = new SynchronizationJobPrioritizer();
      private readonly List<JobItem> m_queue = new List<JobItem>();
      /// <summary>
      /// Holds one SessionState per open session id; an entry is removed when its completion event
      /// is raised.
      /// </summary>
      private readonly Dictionary<Guid, SessionState> m_sessions = new Dictionary<Guid, SessionState>();
      private readonly object m_lock = new object();
      /// <summary>
      /// Id of the reconciliation being submitted, or Guid.Empty when none is, in which case no
      /// queued job is held back.
      /// </summary>
      private Guid m_submissionSessionId = Guid.Empty;
      private JobItem m_runningJob;
      /// <summary>
      /// m_doneJobs and m_submittedJobs feed Progress, and both are reset to 0 whenever a job
      /// finishes with the queue empty.
      /// </summary>
      private int m_doneJobs;
      private int m_submittedJobs;
      #endregion Member Variables

      #region Events
      public event SynchronizationSessionCompletedHandler SynchronizationSessionCompleted;
      public event SynchronizationCancelledHandler SynchronizationCancelled;
      #endregion Events

      #region Constructors
      public SynchronizationJobScheduler(IPresenterContext localPresenterContext, ISessionContext remoteSessionContext, IComponentLogger logger)
      {
         this.m_localPresenterContext = Guard.ArgumentNull("Local presenter context", localPresenterContext);
         this.m_remoteSessionContext = Guard.ArgumentNull("Remote session context", remoteSessionContext);
         this.m_logger = logger;
         // The runner starts at once and waits on m_lock until a job is runnable. As a background
         // thread, it does not keep the process alive.
         Thread thread = new Thread(this.RunJobs) { IsBackground = true, Name = "SynchronizationJobScheduler" };
         thread.Start();
      }
      #endregion Constructors

      #region ISynchronizationJobScheduler members

      /// <summary>
      /// The share of the submitted jobs that ran, the running one counted by its own progress;
      /// 0 when none was submitted since the queue was last empty.
      /// </summary>
      public double Progress
      {
         get
         {
            lock (this.m_lock)
            {
               // Without this check an idle scheduler would return NaN, since the sum is a double
               // divided by zero.
               if (this.m_submittedJobs == 0)
                  return 0;
               double running = this.m_runningJob != null ? this.m_runningJob.Job.Progress : 0;
               // For example, with 4 submitted, 1 done and the running job at 0.5, Progress is (1
               // + 0.5) / 4 = 0.375.
               return (this.m_doneJobs + running) / this.m_submittedJobs;
            }
         }
      }

      public void StartReconciliationSubmission(Guid sessionId)
      {
         lock (this.m_lock)
         {
            // A new start replaces any submission in progress, so jobs of an earlier unfinished
            // submission become runnable. A session with the same id is reset.
            this.m_submissionSessionId = sessionId;
            this.m_sessions[sessionId] = new SessionState();
         }
      }

      public void EndReconciliationSubmission(Guid sessionId)
      {
         lock (this.m_lock)
         {
            // Ending a session other than the one being submitted leaves the held session held,
            // but still marks the ended session's submission as ended.
            if (this.m_submissionSessionId == sessionId)
               this.m_submissionSessionId = Guid.Empty;
            SessionState session;
            if (this.m_sessions.TryGetValue(sessionId, out session))
               session.SubmissionEnded = true;
            // Wakes the runner, which may now pick the jobs this session was holding back.
            Monitor.PulseAll(this.m_lock);
         }
         // Called after leaving the lock; a session whose jobs have all run completes here.
         this.CompleteSessionIfDone(sessionId);
      }

      public void SubmitOwnershipReconciliationJob(SynchSnapshot remoteSnapshot)
      {
         // With no submission open, the job goes under Guid.Empty, which Submit opens as an
         // already-ended session.
         this.Submit(new DocumentOwnershipToUpdateSyncJob(remoteSnapshot, this.m_localPresenterContext), SynchronizationJobInitiator.Reconciliation, this.m_submissionSessionId);
      }

      public void SubmitCollectionReconciliationJob(ReconciliationType reconciliationType, DCPReference localReference, DCPReference remoteReference)
      {
         ISynchronizationJob job;
         // Each reconciliation type maps to the job of the opposite side. Delete-on-server and
         // create-on-device jobs get only the remote reference.
         switch (reconciliationType)
         {
            case ReconciliationType.LocalToCreate:
               job = new RemoteCollectionToCreateSyncJob(localReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            case ReconciliationType.LocalToUpdate:
               job = new RemoteCollectionToUpdateSyncJob(localReference, remoteReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            case ReconciliationType.LocalToDelete:
               job = new RemoteCollectionToDeleteSyncJob(remoteReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            case ReconciliationType.RemoteToCreate:
               job = new LocalCollectionToCreateSyncJob(remoteReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            case ReconciliationType.RemoteToUpdate:
               job = new LocalCollectionToUpdateSyncJob(localReference, remoteReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            // Any other type, RemoteToDelete included, deletes the local collection.
            default:
               job = new LocalCollectionToDeleteSyncJob(localReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
         }
         this.Submit(job, SynchronizationJobInitiator.Reconciliation, this.m_submissionSessionId);
      }

      public void SubmitDocumentReconciliationJob(ReconciliationType reconciliationType, DCPReference localReference, DCPReference remoteReference)
      {
         ISynchronizationJob job;
         // Same mapping as for collections: Local... items become Remote... jobs and Remote...
         // items become Local... jobs.
         switch (reconciliationType)
         {
            case ReconciliationType.LocalToCreate:
               job = new RemoteDocumentToCreateSyncJob(localReference, remoteReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            case ReconciliationType.LocalToUpdate:
               job = new RemoteDocumentToUpdateSyncJob(localReference, remoteReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            case ReconciliationType.LocalToDelete:
               job = new RemoteDocumentToDeleteSyncJob(remoteReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            case ReconciliationType.RemoteToCreate:
               job = new LocalDocumentToCreateSyncJob(remoteReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            case ReconciliationType.RemoteToUpdate:
               job = new LocalDocumentToUpdateSyncJob(localReference, remoteReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            // Any other type, RemoteToDelete included, deletes the local document.
            default:
               job = new LocalDocumentToDeleteSyncJob(localReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
         }
         this.Submit(job, SynchronizationJobInitiator.Reconciliation, this.m_submissionSessionId);
      }

      /// <summary>
      /// A job the user asked for (a document's media to download or to delete), in a session of
      /// its own that completes when it ran.
      /// </summary>
      public void SubmitLocalActionJob(SynchronizationJobType jobType, Guid sessionId, DCPReference localReference, DCPReference remoteReference)
      {
         ISynchronizationJob job;
         switch (jobType)
         {
            case SynchronizationJobType.LocalMediaToDownload:
               job = new MediaToDownloadSyncJob(localReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            case SynchronizationJobType.LocalMediaToDelete:
               job = new LocalMediaToDeleteSyncJob(localReference, this.m_localPresenterContext, this.m_remoteSessionContext);
               break;
            default:
               // Other job types are rejected before any session is created.
               throw new ArgumentOutOfRangeException("jobType", jobType, "Not a local action");
         }
         lock (this.m_lock)
         {
            // The session is created already ended, so it completes once its single job has run.
            this.m_sessions[sessionId] = new SessionState { SubmissionEnded = true };
         }
         this.Submit(job, SynchronizationJobInitiator.LocalAction, sessionId);
      }

      /// <summary>
      /// Cancels the running job and drops the queued ones; each of their sessions completes
      /// with errors.
      /// </summary>
      public void Cancel()
      {
         List<Guid> sessions;
         lock (this.m_lock)
         {
            if (this.m_runningJob != null)
               this.m_runningJob.Job.Cancel();
            foreach (JobItem item in this.m_queue)
            {
               item.Job.Cancel();
               this.m_sessions[item.SessionId].WithErrors = true;
               // Each dropped job leaves its session's pending count and marks that session with
               // errors.
               this.m_sessions[item.SessionId].PendingJobs--;
            }
            // Sessions are collected before the queue is cleared and checked after the lock is
            // left. A session still being submitted, or with its running job pending, stays open.
            sessions = this.m_queue.Select(i => i.SessionId).Distinct().ToList();
            this.m_queue.Clear();
         }
         LogHelper.LogInfo(this.m_logger, "SynchronizationJobScheduler: cancelled");
         this.SynchronizationCancelled?.Invoke();
         foreach (Guid sessionId in sessions)
            this.CompleteSessionIfDone(sessionId);
      }

      #endregion ISynchronizationJobScheduler members

      #region Private methods

      private void Submit(ISynchronizationJob job, SynchronizationJobInitiator initiator, Guid sessionId)
      {
         // A job keeps its own logger when it has one.
         if (job.Logger == null)
            job.Logger = this.m_logger;
         lock (this.m_lock)
         {
            SessionState session;
            if (!this.m_sessions.TryGetValue(sessionId, out session))
               this.m_sessions[sessionId] = session = new SessionState { SubmissionEnded = true };
            session.PendingJobs++;
            this.m_queue.Add(new JobItem(job, job.JobType, initiator, sessionId, DateTime.UtcNow));
            this.m_submittedJobs++;
            // Wakes the runner waiting in RunJobs so it looks at the new item.
            Monitor.PulseAll(this.m_lock);
         }
         this.RaisePropertyChanged("Progress");
      }

      private void RunJobs()
      {
         while (true)
         {
            JobItem item;
            lock (this.m_lock)
            {
               // Jobs of a reconciliation still being submitted wait for its end, so the
               // prioritizer sees them all.
               while ((item = this.NextJob()) == null)
                  Monitor.Wait(this.m_lock);
               this.m_queue.Remove(item);
               this.m_runningJob = item;
            }

            try
            {
               // Run happens outside the lock, so submissions, Progress and Cancel proceed while a
               // job runs.
               item.Job.Run();
            }
            catch (Exception ex)
            {
               // The exception is logged and not rethrown, so the thread keeps running; the job's
               // State decides the outcome below.
               LogHelper.LogException(this.m_logger, "SynchronizationJobScheduler: job failed", ex);
            }
            bool completed = item.Job.State == BackgroundWorkerState.Completed;
            if (!completed)
               LogHelper.LogWarning(this.m_logger, string.Format("SynchronizationJobScheduler: {0} ended as {1}", item.JobType, item.Job.State));
            // Clear runs for every job, whether completed, failed or cancelled, before its session
            // is updated.
            item.Job.Clear(false);

            lock (this.m_lock)
            {
               this.m_runningJob = null;
               this.m_doneJobs++;
               SessionState session = this.m_sessions[item.SessionId];
               session.PendingJobs--;
               if (!completed)
                  session.WithErrors = true;
               // With nothing left, the counters restart, so the next batch's Progress starts from
               // 0 instead of counting old jobs; after 3 of 3 done, both become 0.
               if (this.m_queue.Count == 0)
               {
                  this.m_doneJobs = 0;
                  this.m_submittedJobs = 0;
               }
            }
            this.RaisePropertyChanged("Progress");
            // Completion is checked after the lock is left, so event handlers never run under
            // m_lock.
            this.CompleteSessionIfDone(item.SessionId);
         }
      }

      private JobItem NextJob()
      {
         JobItem next = null;
         foreach (JobItem item in this.m_queue)
         {
            // Jobs of the session being submitted are skipped; when every queued job is skipped,
            // the null result makes RunJobs wait.
            if (item.SessionId == this.m_submissionSessionId && this.m_submissionSessionId != Guid.Empty)
               continue;
            // Only a strictly lower Compare replaces the pick, so among equal items the one queued
            // first runs.
            if (next == null || this.m_prioritizer.Compare(item, next) < 0)
               next = item;
         }
         return next;
      }

      private void CompleteSessionIfDone(Guid sessionId)
      {
         bool withErrors;
         lock (this.m_lock)
         {
            SessionState session;
            // Nothing happens for an unknown session, one still being submitted, or one with jobs
            // queued or running.
            if (!this.m_sessions.TryGetValue(sessionId, out session) || !session.SubmissionEnded || session.PendingJobs > 0)
               return;
            // Removing the session under the lock means only one caller raises its completion
            // event.
            this.m_sessions.Remove(sessionId);
            withErrors = session.WithErrors;
         }
         LogHelper.LogInfo(this.m_logger, string.Format("SynchronizationJobScheduler: session {0} completed{1}", sessionId, withErrors ? " with errors" : string.Empty));
         this.SynchronizationSessionCompleted?.Invoke(sessionId, withErrors);
      }

      #endregion Private methods

      #region Nested types

      private class SessionState
      {
         /// <summary>
         /// Counts the session's jobs that are queued or running; it drops when one finishes or
         /// Cancel discards it.
         /// </summary>
         public int PendingJobs;
         public bool SubmissionEnded;
         /// <summary>
         /// Set when any job of the session did not end Completed, or was dropped while queued.
         /// </summary>
         public bool WithErrors;
      }

      #endregion Nested types
   }
}
