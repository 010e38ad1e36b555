using System;
using Renmevik.Common;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// Keeps the jobs of each session and runs the jobs of started sessions one at a time, in the
    /// order they were started, on a background thread.
    /// </summary>
    public abstract class BackgroundTransferManager : IBackgroundTransferManager
    {
        protected BackgroundTransferManager()
        {
            m_jobs = new JobSessionQueue<IBackgroundTransferJob>(GetType().Name);
        }

        public IBackgroundTransferJob CreateJobInSession(Guid sessionId)
        {
            BackgroundTransferJob job = CreateJob(sessionId);
            m_jobs.Add(sessionId, job);
            return job;
        }

        public IJobSession GetJobsInSession(Guid sessionId)
        {
            return new JobSession(m_jobs.JobsOf(sessionId));
        }

        /// <summary>
        /// Queues the session's jobs that are assigned and not queued yet.
        /// </summary>
        public void StartSession(Guid sessionId)
        {
            m_jobs.Start(sessionId, job => ((BackgroundTransferJob)job).Enqueue());
        }

        /// <summary>
        /// Cancels the session's jobs still alive and forgets the session.
        /// </summary>
        public virtual void ClearSession(Guid sessionId)
        {
            m_jobs.Clear(sessionId);
        }

        protected abstract BackgroundTransferJob CreateJob(Guid sessionId);

        private readonly JobSessionQueue<IBackgroundTransferJob> m_jobs;
    }
}
