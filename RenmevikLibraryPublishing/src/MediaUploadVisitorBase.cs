using System;
using System.IO;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Base of the visitors that queue an upload job for each local media file of a document: a job
    /// puts the file to its upload session's remote media root under the file's name.
    /// </summary>
    public abstract class MediaUploadVisitorBase : TransferVisitorBase
    {
        protected MediaUploadVisitorBase(IBackgroundTransferManager transferManager, IMediaManager mediaManager, Guid sessionId)
            : base(transferManager, mediaManager, sessionId)
        {
        }

        #region Protected functions
        /// <summary>
        /// Throws a BackgroundTransferException (MissingFile) when the file is not on the device.
        /// </summary>
        protected virtual IBackgroundTransferJob CreateJobFor(Uri source)
        {
            if (source == null)
                return null;
            string fullPath = GetFullLocalPath(source.IsAbsoluteUri ? source.LocalPath : source.OriginalString);
            if (!File.Exists(fullPath))
                throw new BackgroundTransferException(BackgroundTransferExceptionCode.MissingFile, "Media file not found: " + fullPath);
            IBackgroundUploadManager uploadManager = m_transferManager as IBackgroundUploadManager;
            if (uploadManager == null)
                throw new InvalidOperationException("MediaUploadVisitor: the transfer manager does not upload");
            IBackgroundTransferJob job = m_transferManager.CreateJobInSession(m_sessionId);
            job.Assign(fullPath, uploadManager.GetTargetFor(m_sessionId, fullPath));
            return job;
        }

        protected IBackgroundTransferJob CreateJobFor(string source)
        {
            if (string.IsNullOrEmpty(source))
                return null;
            return CreateJobFor(new Uri(source, UriKind.RelativeOrAbsolute));
        }

        protected bool IsJobScheduledFor(string source)
        {
            return !string.IsNullOrEmpty(source) && FindJobBySource(GetFullLocalPath(source)) != null;
        }

        protected bool IsJobScheduledFor(Uri source)
        {
            return source != null && IsJobScheduledFor(source.IsAbsoluteUri ? source.LocalPath : source.OriginalString);
        }

        /// <summary>
        /// True for a path on the device (a file path or file Uri), false for a web address.
        /// </summary>
        protected bool IsPathLocal(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            Uri uri;
            if (Uri.TryCreate(path, UriKind.Absolute, out uri))
                return uri.IsFile;
            return true;
        }
        #endregion
    }
}
