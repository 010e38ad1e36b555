/*
 * Collects the file names of the media referenced by a document's nodes, as a visitor the sync job
 * runs over the updated document before deleting unreferenced files. Each Visit method passes any
 * set path or Uri to AddToMediaList, which resolves relative values through the media manager and
 * keeps only the file name. MediaList therefore holds bare file names, duplicates included, in
 * visit order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Library.Synchronization.LocalDocumentToUpdate
{
    public class MediaListerVisitor : ILocalVisitor
    {
        #region Constructor

        public MediaListerVisitor(IMediaManager mediaManager)
        {
            this.MediaList = new List<string>();
            m_mediaManager = mediaManager;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the list of media used in document (this list is relative to DocumentMedia)
        /// </summary>
        public IList<string> MediaList
        {
            get;
            private set;
        }

        #endregion

        #region Visitor Methods

        public virtual void VisitAudioComment(AudioComment comment)
        {
            if (comment.AudioURL != null)
                AddToMediaList(comment.AudioURL);
        }

        public virtual void VisitDocument(Document document)
        {
            if (document.Thumbnail != null)
                AddToMediaList(document.Thumbnail);
        }

        public virtual void VisitDrawing(Drawing drawing)
        {
            if (drawing.ImageUri != null)
                AddToMediaList(drawing.ImageUri);
        }

        public virtual void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            if (!String.IsNullOrEmpty(fileDescItem.DownloadURL))
                AddToMediaList(fileDescItem.DownloadURL);
        }

        public virtual void VisitMedia(Media media)
        {
            if (media.Thumbnail != null)
                AddToMediaList(media.Thumbnail);

            if (media.PreviewPDURL != null)
            {
                AddToMediaList((string)media.PreviewPDURL);
            }

            if (media.LocalURL != null)
            {
                AddToMediaList((string)media.LocalURL);
            }
        }

        public virtual void VisitScene(Scene scene)
        {
            // don't exist as of today        
        }

        public virtual void VisitSegment(Segment segment)
        {
            // Segments and device track properties skip empty strings as well as null, whereas the
            // media and document values are checked only for null.
            if (! string.IsNullOrEmpty(segment.Thumbnail))
                AddToMediaList(segment.Thumbnail);
        }

        public virtual void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            if (!String.IsNullOrEmpty(dtp.Thumbnail))
                AddToMediaList(dtp.Thumbnail);
        }

        public virtual void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
            // don't exist as of today
        }

        #endregion

        #region Internal Helpers

        protected void AddToMediaList(string media)
        {
            // Only the file name survives: a relative path is first made full through the media
            // manager, then everything but the name is dropped. For example, a relative
            // media/clip.mp4 ends up as clip.mp4.
            string absolute = media;
            if (!Path.IsPathRooted(media))
            {
                absolute = m_mediaManager.GetFullPath(media);
            }

            string name = Path.GetFileName(absolute);
            // Duplicates are kept; the list is searched by the sync job but never de-duplicated.
            MediaList.Add(name);
        }

        protected void AddToMediaList(Uri mediaUri)
        {
            Uri absoluteUri = mediaUri;// better safe than sorry
            if (!mediaUri.IsAbsoluteUri)
            {
                absoluteUri = m_mediaManager.GetAbsoluteUri(mediaUri);
            }

            // AbsolutePath is the escaped path of the Uri, so a name containing a space is added
            // in its escaped form.
            string name = Path.GetFileName(absoluteUri.AbsolutePath);
            MediaList.Add(name);
        }

        #endregion

        #region Private Fields

        private IMediaManager m_mediaManager;

        #endregion
    }
}
