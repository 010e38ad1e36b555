using System;
using Renmevik.Common;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Base of the visitors that, after a download session, point a document's local paths at the
    /// files its jobs wrote.
    /// </summary>
    public abstract class DownloadRemapVisitorBase : TransferVisitorBase
    {
        protected DownloadRemapVisitorBase(IBackgroundDownloadManager downloadManager, IMediaManager mediaManager, Guid sessionId)
            : base(downloadManager, mediaManager, sessionId)
        {
        }

        /// <summary>
        /// True, with the written file, when a job of the session downloaded the remote address
        /// successfully; false otherwise.
        /// </summary>
        protected bool Remap(string remote, out string local)
        {
            local = null;
            if (string.IsNullOrEmpty(remote))
                return false;
            Uri uri;
            IBackgroundTransferJob job = FindJobBySource(remote);
            if (job == null && Uri.TryCreate(remote, UriKind.Absolute, out uri))
                job = FindJobBySource(uri.AbsoluteUri);
            if (job == null || job.State != BackgroundWorkerState.Completed)
                return false;
            local = job.Target;
            return true;
        }

        protected bool Remap(Uri remote, out Uri local)
        {
            local = null;
            string file;
            if (remote == null || !Remap(remote.IsAbsoluteUri ? remote.AbsoluteUri : remote.OriginalString, out file))
                return false;
            local = new Uri(file, UriKind.RelativeOrAbsolute);
            return true;
        }
    }
}
