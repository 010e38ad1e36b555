/*
 * Media download visitor that creates each transfer job through the base class and then sets its
 * network retry limits.
 */
using System;
using Renmevik.Library.Publishing;
using Renmevik.Publishing.BackgroundTransferService;
using Renmevik.Model.Session;
using Renmevik.Common;

namespace Renmevik.Library.Synchronization.LocalMediaToDownload
{
    public class MediaDownloadVisitor : LocalMediaDownloadVisitor
    {
        public MediaDownloadVisitor(IBackgroundDownloadManager downloadManager, IMediaManager mediaManager, Guid sessionId)
            : base(downloadManager, mediaManager, sessionId)
        {
        }

        protected override IBackgroundTransferJob CreateJobFor(Uri source)
        {
            var job = base.CreateJobFor(source);
            // The retry timeout is set through IBackgroundWorker, so the explicit cast throws
            // InvalidCastException if the job does not implement it.
            job.MaxAttemptsOnNetworkFault = 3;
            ((IBackgroundWorker)job).WaitRetryTimeOut = 2000;
            return job;
        }
    }
}
