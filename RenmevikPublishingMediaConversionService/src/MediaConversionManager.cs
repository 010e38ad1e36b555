using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Publishing.MediaConversionService
{
    /// <summary>
    /// Keeps the conversion jobs of each session and runs the jobs of started sessions one at a
    /// time, in the order they were started, on a background thread.
    /// </summary>
    public class MediaConversionManager : IMediaConversionManager
    {
        public MediaConversionManager()
        {
            m_thread = new Thread(RunQueue) { IsBackground = true, Name = GetType().Name };
            m_thread.Start();
        }

        /// <summary>
        /// The application's manager; it converts with the media component's factory (the
        /// platform's, once set on VideoComponentFactory.PlatformVideoComponentFactory).
        /// </summary>
        public static IMediaConversionManager Instance
        {
            get { return s_instance.Value; }
        }

        public IVideoComponentFactory VideoComponentFactory
        {
            set { m_videoComponentFactory = value; }
        }

        public IMediaConversionJob CreateJobInSession(Guid sessionId, MediaType mediaType)
        {
            MediaConversionJob job = new MediaConversionJob(sessionId, mediaType, m_videoComponentFactory);
            lock (m_sessions)
            {
                List<IMediaConversionJob> jobs;
                if (!m_sessions.TryGetValue(sessionId, out jobs))
                    m_sessions[sessionId] = jobs = new List<IMediaConversionJob>();
                jobs.Add(job);
            }
            return job;
        }

        public IConversionJobSession GetJobsInSession(Guid sessionId)
        {
            lock (m_sessions)
            {
                List<IMediaConversionJob> jobs;
                return new ConversionJobSession(m_sessions.TryGetValue(sessionId, out jobs) ? jobs : Enumerable.Empty<IMediaConversionJob>());
            }
        }

        /// <summary>
        /// Queues the session's jobs that are assigned and not queued yet.
        /// </summary>
        public void StartSession(Guid sessionId)
        {
            foreach (IMediaConversionJob job in GetJobsInSession(sessionId))
            {
                if (job.State == BackgroundWorkerState.Ready)
                {
                    ((MediaConversionJob)job).Enqueue();
                    m_queue.Add(job);
                }
            }
        }

        /// <summary>
        /// Cancels the session's jobs still alive and forgets the session.
        /// </summary>
        public void ClearSession(Guid sessionId)
        {
            foreach (IMediaConversionJob job in GetJobsInSession(sessionId))
                job.Cancel();
            lock (m_sessions)
                m_sessions.Remove(sessionId);
        }

        private void RunQueue()
        {
            foreach (IMediaConversionJob job in m_queue.GetConsumingEnumerable())
            {
                if (job.State == BackgroundWorkerState.Enqueued)
                    job.Run();
            }
        }

        private IVideoComponentFactory m_videoComponentFactory = new Renmevik.Component.MediaCore.VideoComponentFactory();
        private readonly Dictionary<Guid, List<IMediaConversionJob>> m_sessions = new Dictionary<Guid, List<IMediaConversionJob>>();
        private readonly BlockingCollection<IMediaConversionJob> m_queue = new BlockingCollection<IMediaConversionJob>();
        private readonly Thread m_thread;
        private static readonly Lazy<MediaConversionManager> s_instance = new Lazy<MediaConversionManager>(() => new MediaConversionManager());
    }
}
