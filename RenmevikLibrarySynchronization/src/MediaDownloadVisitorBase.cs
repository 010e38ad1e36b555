using System;
using System.Linq;

using Renmevik.Model.Session;
using Renmevik.Library.Base;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Synchronization
{
    /// <summary>
    /// Base class for visitors performing media download from remote to local media library.
    /// </summary>
    public abstract class MediaDownloadVisitorBase : Publishing.MediaDownloadVisitorBase
    {
        /// <summary>
        /// Initializes a new instance of the MediaDownloadVisitor class.
        /// </summary>
        /// <param name="downloadManager">An instance of a BackgroundDownloadManager to take over tracks download.</param>
        /// <param name="mediaManager">An instance of the MediaManager singleton.</param>
        /// <param name="sessionId">The Id of the session of which media files have to be downloaded.</param>
        public MediaDownloadVisitorBase(IBackgroundDownloadManager downloadManager, IMediaManager mediaManager, Guid sessionId)
            : base(downloadManager, mediaManager, sessionId)
        {
        }

        /// <summary>
        /// Downloads retry up to 3 times on network faults, waiting 2000 between attempts.
        /// </summary>
        protected override IBackgroundTransferJob CreateJobFor(Uri source)
        {
            IBackgroundTransferJob retJob = base.CreateJobFor(source);
            retJob.MaxAttemptsOnNetworkFault = 3;
            retJob.WaitRetryTimeOut = 2000;
            return retJob;
        }         
    }
}
