using System;
using Renmevik.Component.Media;
using Renmevik.Publishing.BackgroundTransferService;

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
            m_jobs = new JobSessionQueue<IMediaConversionJob>(GetType().Name);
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
            m_jobs.Add(sessionId, job);
            return job;
        }

        public IConversionJobSession GetJobsInSession(Guid sessionId)
        {
            return new ConversionJobSession(m_jobs.JobsOf(sessionId));
        }

        /// <summary>
        /// Queues the session's jobs that are assigned and not queued yet.
        /// </summary>
        public void StartSession(Guid sessionId)
        {
            m_jobs.Start(sessionId, job => ((MediaConversionJob)job).Enqueue());
        }

        /// <summary>
        /// Cancels the session's jobs still alive and forgets the session.
        /// </summary>
        public void ClearSession(Guid sessionId)
        {
            m_jobs.Clear(sessionId);
        }

        private IVideoComponentFactory m_videoComponentFactory = new Renmevik.Component.MediaCore.VideoComponentFactory();
        private readonly JobSessionQueue<IMediaConversionJob> m_jobs;
        private static readonly Lazy<MediaConversionManager> s_instance = new Lazy<MediaConversionManager>(() => new MediaConversionManager());
    }
}
