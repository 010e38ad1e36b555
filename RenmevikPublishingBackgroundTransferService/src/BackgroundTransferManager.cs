using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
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
            m_thread = new Thread(RunQueue) { IsBackground = true, Name = GetType().Name };
            m_thread.Start();
        }

        public IBackgroundTransferJob CreateJobInSession(Guid sessionId)
        {
            BackgroundTransferJob job = CreateJob(sessionId);
            lock (m_sessions)
            {
                List<IBackgroundTransferJob> jobs;
                if (!m_sessions.TryGetValue(sessionId, out jobs))
                    m_sessions[sessionId] = jobs = new List<IBackgroundTransferJob>();
                jobs.Add(job);
            }
            return job;
        }

        public IJobSession GetJobsInSession(Guid sessionId)
        {
            lock (m_sessions)
            {
                List<IBackgroundTransferJob> jobs;
                return new JobSession(m_sessions.TryGetValue(sessionId, out jobs) ? jobs : Enumerable.Empty<IBackgroundTransferJob>());
            }
        }

        /// <summary>
        /// Queues the session's jobs that are assigned and not queued yet.
        /// </summary>
        public void StartSession(Guid sessionId)
        {
            foreach (IBackgroundTransferJob job in GetJobsInSession(sessionId))
            {
                if (job.State == BackgroundWorkerState.Ready)
                {
                    ((BackgroundTransferJob)job).Enqueue();
                    m_queue.Add(job);
                }
            }
        }

        /// <summary>
        /// Cancels the session's jobs still alive and forgets the session.
        /// </summary>
        public virtual void ClearSession(Guid sessionId)
        {
            foreach (IBackgroundTransferJob job in GetJobsInSession(sessionId))
                job.Cancel();
            lock (m_sessions)
                m_sessions.Remove(sessionId);
        }

        protected abstract BackgroundTransferJob CreateJob(Guid sessionId);

        private void RunQueue()
        {
            foreach (IBackgroundTransferJob job in m_queue.GetConsumingEnumerable())
            {
                if (job.State == BackgroundWorkerState.Enqueued)
                    job.Run();
            }
        }

        private readonly Dictionary<Guid, List<IBackgroundTransferJob>> m_sessions = new Dictionary<Guid, List<IBackgroundTransferJob>>();
        private readonly BlockingCollection<IBackgroundTransferJob> m_queue = new BlockingCollection<IBackgroundTransferJob>();
        private readonly Thread m_thread;
    }
}
