/*
 * Queues download jobs for a document's remote media in one transfer session. ShouldCreateJobFor
 * tells whether to queue a file: its referer must be in MediaSet and no job of the session may
 * read its address yet. CreateJobFor then names the local file after the address's last path
 * segment. IsMediaTypeSupported checks the extension against a fixed list, less the media
 * manager's unsupported ones.
 */
using System;
using System.IO;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Base of the visitors that queue a download job for each remote media file of a document:
    /// a job gets its remote address into DestinationFolder (the document's media root when not
    /// set) under the address's file name.
    /// </summary>
    public abstract class MediaDownloadVisitorBase : TransferVisitorBase
    {
        protected MediaDownloadVisitorBase(IBackgroundDownloadManager downloadManager, IMediaManager mediaManager, Guid sessionId)
            : base(downloadManager, mediaManager, sessionId)
        {
        }

        public string DestinationFolder { get; set; }

        #region Protected functions
        protected virtual IBackgroundTransferJob CreateJobFor(Uri source)
        {
            if (source == null)
                return null;
            // Absolute addresses take their AbsoluteUri form, the form IsJobScheduledFor also
            // looks up; relative ones stay as given.
            string address = source.IsAbsoluteUri ? source.AbsoluteUri : source.OriginalString;
            string folder = DestinationFolder ?? MediaRootDir;
            if (string.IsNullOrEmpty(folder))
                throw new InvalidOperationException("MediaDownloadVisitor: no destination folder for " + address);
            // A relative folder becomes the media manager's full path for it.
            if (!Path.IsPathRooted(folder) && m_mediaManager != null)
                folder = m_mediaManager.GetFullPath(folder);
            string fileName = Uri.UnescapeDataString(Path.GetFileName(source.IsAbsoluteUri ? source.AbsolutePath : address));
            IBackgroundTransferJob job = m_transferManager.CreateJobInSession(m_sessionId);
            job.Assign(address, Path.Combine(folder, fileName));
            job.Description = fileName;
            return job;
        }

        protected IBackgroundTransferJob CreateJobFor(string source)
        {
            if (string.IsNullOrEmpty(source))
                return null;
            // A string the Uri constructor cannot parse throws here.
            return CreateJobFor(new Uri(source, UriKind.RelativeOrAbsolute));
        }

        protected bool IsJobScheduledFor(string source)
        {
            // Looked up both as given and in AbsoluteUri form, since jobs are assigned the
            // normalized address.
            return FindJobBySource(source) != null || FindJobBySource(ToAddress(source)) != null;
        }

        /// <summary>
        /// True when the referer is in MediaSet, the source is given and no job reads it yet.
        /// </summary>
        protected bool ShouldCreateJobFor(string source, MediaReferer referer)
        {
            // The AND is nonzero when referer shares any flag with MediaSet.
            return (MediaSet & referer) != 0 && !string.IsNullOrEmpty(source) && !IsJobScheduledFor(source);
        }

        protected bool ShouldCreateJobFor(Uri source, MediaReferer referer)
        {
            return source != null && ShouldCreateJobFor(source.IsAbsoluteUri ? source.AbsoluteUri : source.OriginalString, referer);
        }

        /// <summary>
        /// Whether the device plays the file's format, by its extension.
        /// </summary>
        protected bool IsMediaTypeSupported(string path)
        {
            // Dots and case are stripped, so ".MP4" matches "mp4"; a null path gives an empty
            // extension, which the list lacks.
            string extension = Path.GetExtension(path ?? string.Empty).TrimStart('.').ToLowerInvariant();
            if (m_mediaManager != null && m_mediaManager.UnsupportedExtensions != null)
            {
                foreach (string unsupported in m_mediaManager.UnsupportedExtensions)
                {
                    if (string.Equals(unsupported.TrimStart('.'), extension, StringComparison.OrdinalIgnoreCase))
                        return false;
                }
            }
            return Array.IndexOf(s_supportedExtensions, extension) >= 0;
        }
        #endregion

        private static string ToAddress(string source)
        {
            Uri uri;
            return Uri.TryCreate(source, UriKind.Absolute, out uri) ? uri.AbsoluteUri : source;
        }

        private static readonly string[] s_supportedExtensions = { "mp4", "m4v", "mov", "3gp", "mkv", "webm", "ts", "mp3", "m4a", "aac", "wav", "jpg", "jpeg", "png" };
    }
}
