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
    /// Base class for visitors performing media upload from local to remote media library.
    /// </summary>
    public abstract class MediaUploadVisitorBase : Publishing.MediaUploadVisitorBase
    {
        /// <summary>
        /// Initializes a new instance of the MediaUploadVisitor class.
        /// </summary>
        /// <param name="transferManager">An instance of a BackgroundTransferManager to take over tracks upload.</param>
        /// <param name="mediaManager">An instance of the MediaManager singleton.</param>
        /// <param name="sessionId">The Id of the session of which media files have to be uploaded.</param>
        public MediaUploadVisitorBase(IBackgroundTransferManager transferManager, IMediaManager mediaManager, Guid sessionId)
            : base(transferManager, mediaManager, sessionId)
        {
        }

        /// <summary>
        /// Uploads get more tolerance than downloads: 4 attempts with a 4000 wait.
        /// </summary>
        protected override IBackgroundTransferJob CreateJobFor(Uri source)
        {
            IBackgroundTransferJob retJob = base.CreateJobFor(source);
            retJob.MaxAttemptsOnNetworkFault = 4;
            retJob.WaitRetryTimeOut = 4000;
            return retJob;
        }         
    }
}
