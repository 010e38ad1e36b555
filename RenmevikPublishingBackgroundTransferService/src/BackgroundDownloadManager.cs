using System;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// The device's download queue: each job gets its Source address into its Target file.
    /// </summary>
    public class BackgroundDownloadManager : BackgroundTransferManager, IBackgroundDownloadManager
    {
        public static BackgroundDownloadManager Instance
        {
            get { return s_instance.Value; }
        }

        /// <summary>
        /// A queue of its own; the app uses Instance.
        /// </summary>
        public BackgroundDownloadManager()
        {
        }

        protected override BackgroundTransferJob CreateJob(Guid sessionId)
        {
            return new BackgroundTransferJob(sessionId, BackgroundTransferDirection.Download);
        }

        private static readonly Lazy<BackgroundDownloadManager> s_instance = new Lazy<BackgroundDownloadManager>(() => new BackgroundDownloadManager());
    }
}
