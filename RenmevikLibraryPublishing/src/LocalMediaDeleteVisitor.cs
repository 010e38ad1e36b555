/*
 * Deletes local media files during the visitor calls and clears the document fields that pointed
 * to them. Each Visit method passes a local path, its remote address and the referer kind to
 * ShouldDelete. ShouldDelete decides whether the file may go, resolves the path against
 * MediaRootDir or the media manager, deletes the file and reports whether the field should be
 * emptied. Scenes and graphic data overlays are left untouched.
 */
using System;
using System.IO;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Deletes the local copies of a document's media files whose referer is in MediaSet and that
    /// have a remote address to be downloaded again from, and clears their local paths.
    /// </summary>
    public class LocalMediaDeleteVisitor : ILocalVisitor
    {
        public LocalMediaDeleteVisitor(IMediaManager mediaManager)
        {
            m_mediaManager = mediaManager;
            // All by default, so every referer kind qualifies until a narrower set is assigned.
            MediaSet = MediaReferer.All;
        }

        public MediaReferer MediaSet { get; set; }
        public string MediaRootDir { get; set; }
        public IComponentLogger Logger { get; set; }

        public void VisitAudioComment(AudioComment comment)
        {
            IAudioComment o = comment;
            if (ShouldDelete(o.AudioURL, o.AudioURLRemote, MediaReferer.AudioComment))
                o.AudioURL = null;
        }

        public void VisitDocument(Document document)
        {
            IDocument o = document;
            if (ShouldDelete(o.Thumbnail, o.ThumbnailRemote, MediaReferer.DocumentThumbnail))
                o.Thumbnail = null;
        }

        public void VisitDrawing(Drawing drawing)
        {
            IDrawing o = drawing;
            if (ShouldDelete(o.ImageUri, o.ImageUriRemote, MediaReferer.DrawingImage))
                o.ImageUri = null;
        }

        public void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            IAttachedFile o = fileDescItem;
            if (ShouldDelete(o.DownloadURL, o.DownloadURLRemote, MediaReferer.FileAttachment))
                fileDescItem.DownloadURL = null;
        }

        public void VisitMedia(Media media)
        {
            IMedia o = media;
            if (ShouldDelete(o.Thumbnail, o.ThumbnailRemote, MediaReferer.MediaThumbnail))
                o.Thumbnail = null;
            // Media with VideoProperties counts as Video and other media as DataSource; the main
            // file and the preview file share that referer.
            MediaReferer referer = media.VideoProperties != null ? MediaReferer.Video : MediaReferer.DataSource;
            if (ShouldDelete(o.LocalURL, o.LocalURLRemote, referer))
                o.LocalURL = null;
            if (ShouldDelete(o.PreviewPDURL, o.PreviewPDURLRemote, referer))
                o.PreviewPDURL = null;
        }

        public void VisitScene(Scene scene)
        {
        }

        public void VisitSegment(Segment segment)
        {
            ISegment o = segment;
            if (ShouldDelete(o.Thumbnail, o.ThumbnailRemote, MediaReferer.SegmentThumbnail))
                o.Thumbnail = null;
        }

        public void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            IDeviceTrackProperty o = dtp;
            if (ShouldDelete(o.Thumbnail, o.ThumbnailRemote, RefererHelper.GetThumbnailReferer(dtp)))
                o.Thumbnail = null;
        }

        public void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
        }

        private bool ShouldDelete(Uri local, Uri remote, MediaReferer referer)
        {
            // An absolute URI is reduced to its LocalPath, and a relative one is used as written;
            // a missing local or remote URI means nothing is deleted.
            return local != null && remote != null && ShouldDelete(local.IsAbsoluteUri ? local.LocalPath : local.OriginalString, remote.OriginalString, referer);
        }

        /// <summary>
        /// Deletes the local file when it may be; true when the path is to be cleared.
        /// </summary>
        private bool ShouldDelete(string local, string remote, MediaReferer referer)
        {
            // Skips when there is no remote copy to fall back on, or when the MediaSet flags do
            // not include this referer.
            if (string.IsNullOrEmpty(local) || string.IsNullOrEmpty(remote) || (MediaSet & referer) == 0)
                return false;
            // A rooted path is used as is. Otherwise it is joined to MediaRootDir, itself resolved
            // by the media manager when relative, or, with no root dir, resolved by the media
            // manager alone. For example, local "a.jpg" with MediaRootDir "C:\media" becomes
            // "C:\media\a.jpg".
            string fullPath = Path.IsPathRooted(local) ? local
                : !string.IsNullOrEmpty(MediaRootDir) ? Path.Combine(Path.IsPathRooted(MediaRootDir) ? MediaRootDir : m_mediaManager.GetFullPath(MediaRootDir), local)
                : m_mediaManager.GetFullPath(local);
            try
            {
                // A file that is already gone still returns true, so the stale path is cleared.
                if (File.Exists(fullPath))
                    File.Delete(fullPath);
            }
            catch (IOException ex)
            {
                // Only IOException is caught: when the delete fails this way, the field keeps its
                // path, and other exceptions reach the caller.
                LogHelper.LogException(Logger, "LocalMediaDeleteVisitor: could not delete " + fullPath, ex);
                return false;
            }
            return true;
        }

        private readonly IMediaManager m_mediaManager;
    }
}
