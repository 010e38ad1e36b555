using System;
using System.Threading;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// A publishing job that has its files moved by a background transfer manager: it opens a
    /// transfer session, queues its jobs (QueueTransferJobs, which registers to them), waits for
    /// all of them, and remaps the media paths once they all succeeded. A failed transfer fails the
    /// job with the transfer's error.
    /// </summary>
    public abstract class BackgroundTransferJobContractor : PublishingJobImp, IPublishingJobProgressAdvanced
    {
        protected BackgroundTransferJobContractor(IBackgroundTransferManager backgroundTransferManager)
        {
            m_backgroundTransferManager = backgroundTransferManager;
            m_transferJobSessionId = Guid.NewGuid();
        }

        #region Properties
        public override double Progress
        {
            get
            {
                if (State == BackgroundWorkerState.Completed)
                    return 1;
                return JobProgress.Percent;
            }
        }

        public JobProgress JobProgress
        {
            get { return m_backgroundTransferManager.GetJobsInSession(m_transferJobSessionId).SessionProgress; }
        }
        #endregion

        #region Overrides
        protected override void DoWorkInternal()
        {
            m_failedJob = null;
            m_pendingJobs = 0;
            OpenTransferSession();
            CheckUserRequest();
            QueueTransferJobs();
            m_backgroundTransferManager.StartSession(m_transferJobSessionId);
            while (Volatile.Read(ref m_pendingJobs) > 0 && m_failedJob == null)
            {
                WaitAsyncCallResponse(true);
            }
            if (m_failedJob != null)
            {
                Exception cause = m_failedJob.Error ?? new Exception("Transfer failed: " + m_failedJob.Id);
                throw new Exception(string.Format("Media transfer failed ({0})", cause.Message), cause);
            }
            CheckUserRequest();
            RemapMediaPaths();
        }

        /// <summary>
        /// The session's transfers are cancelled too.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();
            m_backgroundTransferManager.ClearSession(m_transferJobSessionId);
        }

        /// <summary>
        /// Cancels the running transfers and forgets the session; the next run starts a new one.
        /// </summary>
        public override void Clear(bool nuke)
        {
            m_backgroundTransferManager.ClearSession(m_transferJobSessionId);
            m_transferJobSessionId = Guid.NewGuid();
            base.Clear(nuke);
        }
        #endregion

        #region Steps
        /// <summary>
        /// Prepares the transfer session before jobs are queued; nothing by default.
        /// </summary>
        protected virtual void OpenTransferSession()
        {
        }

        protected abstract void QueueTransferJobs();

        protected abstract void RemapMediaPaths();

        /// <summary>
        /// Follows every job of the session until it ends.
        /// </summary>
        protected void RegisterToJobsInSession(Guid sessionId)
        {
            foreach (IBackgroundTransferJob job in m_backgroundTransferManager.GetJobsInSession(sessionId))
            {
                Interlocked.Increment(ref m_pendingJobs);
                job.BackgroundWorkCompleted += OnJobCompleted;
                job.BackgroundWorkFailed += OnJobFailed;
                job.BackgroundWorkModified += OnJobModified;
            }
        }

        protected virtual void OnTransferJobCompleted(IBackgroundWorker job)
        {
        }

        protected virtual void OnTransferJobFailed(IBackgroundWorker job)
        {
            LogError("Transfer job failed: " + ((job as IBackgroundTransferJob)?.Source ?? job.Id.ToString()), job.Error);
        }

        /// <summary>
        /// Sets the culture of the calling thread to the UI culture the job was made on, so the
        /// messages it builds are in the user's language.
        /// </summary>
        protected void EnsureThreadUICulture()
        {
            Thread.CurrentThread.CurrentUICulture = m_uiCulture;
        }
        #endregion

        #region Private functions
        private void OnJobCompleted(IBackgroundWorker job)
        {
            Unregister(job);
            OnTransferJobCompleted(job);
            Interlocked.Decrement(ref m_pendingJobs);
            AcknowledgeAsyncCallResponse();
        }

        private void OnJobFailed(IBackgroundWorker job)
        {
            Unregister(job);
            OnTransferJobFailed(job);
            m_failedJob = job;
            Interlocked.Decrement(ref m_pendingJobs);
            AcknowledgeAsyncCallResponse();
        }

        /// <summary>
        /// A transfer's progress is the job's: its Progress is told changed (through the setter,
        /// which raises the change; the getter stays the session's).
        /// </summary>
        private void OnJobModified(IBackgroundWorker job, string propertyName)
        {
            if (propertyName == "Progress")
                base.Progress = Progress;
        }

        private void Unregister(IBackgroundWorker job)
        {
            job.BackgroundWorkCompleted -= OnJobCompleted;
            job.BackgroundWorkFailed -= OnJobFailed;
            job.BackgroundWorkModified -= OnJobModified;
        }
        #endregion

        #region Fields
        protected IBackgroundTransferManager m_backgroundTransferManager;
        protected Guid m_transferJobSessionId;
        private int m_pendingJobs;
        private volatile IBackgroundWorker m_failedJob;
        private readonly System.Globalization.CultureInfo m_uiCulture = Thread.CurrentThread.CurrentUICulture;
        #endregion
    }
}
