using System;
using Renmevik.Common;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Base of the visitors that, after an upload session, give a document the remote addresses of
    /// the files its jobs uploaded.
    /// </summary>
    public abstract class UploadRemapVisitorBase : TransferVisitorBase
    {
        /// <summary>Which of an element's paths is read or written.</summary>
        public enum PathType
        {
            LocalPath,
            RemotePath
        }

        protected UploadRemapVisitorBase(IBackgroundTransferManager transferManager, IMediaManager mediaManager, Guid sessionId)
            : base(transferManager, mediaManager, sessionId)
        {
        }

        /// <summary>
        /// True, with the remote address, when the path is a local file a job of the session
        /// uploaded successfully, or already an address a job uploaded to; false otherwise.
        /// </summary>
        protected bool Remap(string path, out string remote)
        {
            remote = null;
            if (string.IsNullOrEmpty(path))
                return false;
            foreach (IBackgroundTransferJob job in m_transferManager.GetJobsInSession(m_sessionId))
            {
                if (job.State != BackgroundWorkerState.Completed)
                    continue;
                if (string.Equals(job.Target, path, StringComparison.Ordinal) ||
                    string.Equals(job.Source, GetFullLocalPath(path), StringComparison.Ordinal))
                {
                    remote = job.Target;
                    return true;
                }
            }
            return false;
        }

        protected bool Remap(Uri path, out Uri remote)
        {
            remote = null;
            string address;
            if (path == null || !Remap(path.IsAbsoluteUri ? (path.IsFile ? path.LocalPath : path.AbsoluteUri) : path.OriginalString, out address))
                return false;
            remote = new Uri(address, UriKind.Absolute);
            return true;
        }

        /// <summary>
        /// The remote media root of the upload session.
        /// </summary>
        protected string RemapRootDir()
        {
            IBackgroundUploadManager uploadManager = m_transferManager as IBackgroundUploadManager;
            return uploadManager != null ? uploadManager.GetRemoteMediaRoot(m_sessionId) : null;
        }
    }
}
