using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Renmevik.Common;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// Jobs kept by session, and a background thread that runs the queued ones one at a time in
    /// the order they were queued (those still Enqueued when their turn comes).
    /// </summary>
    public class JobSessionQueue<TJob> where TJob : class, IBackgroundWorker
    {
        public JobSessionQueue(string threadName)
        {
            m_thread = new Thread(RunQueue) { IsBackground = true, Name = threadName };
            m_thread.Start();
        }

        public void Add(Guid sessionId, TJob job)
        {
            lock (m_sessions)
            {
                List<TJob> jobs;
                if (!m_sessions.TryGetValue(sessionId, out jobs))
                    m_sessions[sessionId] = jobs = new List<TJob>();
                jobs.Add(job);
            }
        }

        /// <summary>A copy of the session's jobs, in creation order (empty for an unknown session).</summary>
        public List<TJob> JobsOf(Guid sessionId)
        {
            lock (m_sessions)
            {
                List<TJob> jobs;
                return m_sessions.TryGetValue(sessionId, out jobs) ? new List<TJob>(jobs) : new List<TJob>();
            }
        }

        /// <summary>
        /// Queues the session's jobs that are Ready, after enqueue has marked each one.
        /// </summary>
        public void Start(Guid sessionId, Action<TJob> enqueue)
        {
            foreach (TJob job in JobsOf(sessionId))
            {
                if (job.State == BackgroundWorkerState.Ready)
                {
                    enqueue(job);
                    m_queue.Add(job);
                }
            }
        }

        /// <summary>
        /// Cancels the session's jobs still alive and forgets the session.
        /// </summary>
        public void Clear(Guid sessionId)
        {
            foreach (TJob job in JobsOf(sessionId))
                job.Cancel();
            lock (m_sessions)
                m_sessions.Remove(sessionId);
        }

        private void RunQueue()
        {
            foreach (TJob job in m_queue.GetConsumingEnumerable())
            {
                if (job.State == BackgroundWorkerState.Enqueued)
                    job.Run();
            }
        }

        private readonly Dictionary<Guid, List<TJob>> m_sessions = new Dictionary<Guid, List<TJob>>();
        private readonly BlockingCollection<TJob> m_queue = new BlockingCollection<TJob>();
        private readonly Thread m_thread;
    }
}
