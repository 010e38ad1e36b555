/*
 * Walks a document's parts and rewrites each relative media path (audio, thumbnails, drawing
 * images, downloads, media files) by putting the service's prefix in front of it. Each Visit
 * method reads a path, sends it through ToAbsolute and writes the result back. Scenes and graphic
 * overlays are left unchanged. Paths that are empty, absolute or start with "/" are kept as they
 * are, and when the prefix is null or empty nothing changes at all.
 */
using System;
using Renmevik.Library.Base;

namespace Renmevik.Model.RemotePresenter
{
    /// <summary>
    /// Puts the media remapping prefix the service returned for an uploaded document in front of
    /// each media path of the document that is still relative (thumbnails, videos, drawing images,
    /// audio comments, attached files). Without a prefix it changes nothing.
    /// </summary>
    public class RemotePathToAbsoluteVisitor : ILocalVisitor
    {
        /// <summary>
        /// May be null or empty, in which case every path is returned unchanged.
        /// </summary>
        private readonly string m_prefix;

        public RemotePathToAbsoluteVisitor(string prefix)
        {
            m_prefix = prefix;
        }

        #region ILocalVisitor implementation

        public void VisitAudioComment(AudioComment comment)
        {
            comment.AudioURL = ToAbsolute(comment.AudioURL);
        }

        public void VisitDocument(Document document)
        {
            document.Thumbnail = ToAbsolute(document.Thumbnail);
        }

        public void VisitDrawing(Library.Base.Drawing drawing)
        {
            drawing.ImageUri = ToAbsolute(drawing.ImageUri);
        }

        public void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            fileDescItem.DownloadURL = ToAbsolute(fileDescItem.DownloadURL);
        }

        public void VisitMedia(Media media)
        {
            media.Thumbnail = ToAbsolute(media.Thumbnail);
            // Both the local and the preview paths are rewritten, so both point under the same
            // prefix.
            media.LocalURL = ToAbsolute(media.LocalURL);
            media.PreviewPDURL = ToAbsolute(media.PreviewPDURL);
        }

        public void VisitScene(Scene scene)
        {
        }

        public void VisitSegment(Segment segment)
        {
            segment.Thumbnail = ToAbsolute(segment.Thumbnail);
        }

        public void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            dtp.Thumbnail = ToAbsolute(dtp.Thumbnail);
        }

        public void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
        }

        #endregion

        private string ToAbsolute(string path)
        {
            // Plain concatenation, so the prefix must supply its own trailing separator. For
            // example, "media/" and "a/b.mp4" give "media/a/b.mp4", while "/a/b.mp4" and any
            // absolute URI pass through unchanged.
            if (String.IsNullOrEmpty(m_prefix) || String.IsNullOrEmpty(path) || Uri.IsWellFormedUriString(path, UriKind.Absolute) || path.StartsWith("/"))
                return path;
            return m_prefix + path;
        }

        private Uri ToAbsolute(Uri path)
        {
            // An absolute Uri passes through unchanged. A relative one is rebuilt from its
            // original text, and RelativeOrAbsolute lets the result become absolute when the
            // prefix made it so.
            if (path == null || path.IsAbsoluteUri)
                return path;
            return new Uri(ToAbsolute(path.OriginalString), UriKind.RelativeOrAbsolute);
        }
    }
}
