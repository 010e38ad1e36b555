/*
 * Rewrites remote media references on a document's nodes into local ones, as a visitor with one
 * Visit method per node type. Each method views the node through its interface with
 * Guard.ArgumentNullOrWrongType and hands a remote value to the base class's Remap. When Remap
 * returns true, the method logs the pair and stores the mapped value in the matching local
 * property. When Remap returns false, the local property is left unchanged. Scene and
 * GraphicDataOverlay nodes are accepted but have nothing to remap.
 */
using System;
using Renmevik.Library.Publishing;
using Renmevik.Library.Base;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Library.Synchronization.LocalDocumentToUpdate
{
    /// <summary>
    /// Remaps all remote media urls to their local counterparts 
    /// </summary>
    public class DownloadRemapVisitor : DownloadRemapVisitorBase
    {
        #region Constructor

        /// <summary>
        /// All three arguments go straight to DownloadRemapVisitorBase; this class keeps no state
        /// of its own and relies on the base for Remap and Logger.
        /// </summary>
        public DownloadRemapVisitor(Renmevik.Publishing.BackgroundTransferService.IBackgroundDownloadManager downloadManager, Renmevik.Model.Session.IMediaManager mediaManager, Guid sessionId) : base (downloadManager, mediaManager, sessionId)
        {
        }

        #endregion

        #region Visitor Methods

        public override void VisitAudioComment(Library.Base.AudioComment comment)
        {
            // Guard.ArgumentNullOrWrongType yields the node typed as IAudioComment, the view that
            // exposes both the remote and the local audio URL.
            Library.Base.IAudioComment audioComment = Guard.ArgumentNullOrWrongType<Library.Base.IAudioComment>("AudioComment", comment);
            Uri localUri;
            // Remap has a Uri overload, used here and for drawings, and a string overload, used by
            // the other visits. The local property changes only when Remap returns true, so an
            // unmapped URL keeps whatever local value the node already had.
            if( this.Remap(audioComment.AudioURLRemote, out localUri) )
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Audio comment {0} --> {1}", audioComment.AudioURLRemote.OriginalString, localUri.OriginalString));
                audioComment.AudioURL = localUri;
            }
        }

        public override void VisitDocument(Library.Base.Document document)
        {
            Library.Base.IDocument doc = Guard.ArgumentNullOrWrongType<Library.Base.IDocument>("Document", document);
            string localUri;
            if (this.Remap(doc.ThumbnailRemote, out localUri))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Document thumbnail {0} --> {1}", doc.ThumbnailRemote, localUri));
                doc.Thumbnail = localUri;
            }
        }

        public override void VisitDrawing(Library.Base.Drawing drawing)
        {
            Library.Base.IDrawing drw = Guard.ArgumentNullOrWrongType<Library.Base.IDrawing>("Drawing", drawing);
            Uri localUri;
            if (this.Remap(drw.ImageUriRemote, out localUri))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Drawing {0} --> {1}", drw.ImageUriRemote.OriginalString, localUri.OriginalString));
                drw.ImageUri = localUri;
            }
        }

        public override void VisitFileDescriptionItem(Library.Base.FileDescriptionItem fileDescItem)
        {
            Library.Base.IAttachedFile file = Guard.ArgumentNullOrWrongType<Library.Base.IAttachedFile>("FileDescriptionItem", fileDescItem);
            string localUri;
            if (this.Remap(file.DownloadURLRemote, out localUri))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping File Description Item {0} --> {1}", file.DownloadURLRemote, localUri));
                // The local value is written on the concrete FileDescriptionItem, while the remote
                // value was read through the IAttachedFile view of the same object.
                fileDescItem.DownloadURL = localUri;
            }
        }

        public override void VisitMedia(Library.Base.Media media)
        {
            Library.Base.IMedia aMedia = Guard.ArgumentNullOrWrongType<Library.Base.IMedia>("Media", media);
            string localUri;
            // The three media paths are remapped independently and localUri is reused between
            // them. Each local field is set only by its own successful Remap, so a media can end
            // up with, for example, a local thumbnail but a remote preview.
            if (this.Remap(aMedia.ThumbnailRemote, out localUri))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Media thumbnail {0} --> {1}", aMedia.ThumbnailRemote, localUri));
                aMedia.Thumbnail = localUri;
            }

            // Remapping the media paths
            if( this.Remap(aMedia.LocalURLRemote, out localUri))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Media LocalURL {0} --> {1}", aMedia.LocalURLRemote, localUri));
                aMedia.LocalURL = localUri;
            }

            if (this.Remap(aMedia.PreviewPDURLRemote, out localUri))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Media PreviewPDURL {0} --> {1}", aMedia.PreviewPDURLRemote, localUri));
                aMedia.PreviewPDURL = localUri;
            }
        }

        public override void VisitScene(Library.Base.Scene scene)
        {
            // We do not have a Scene thumbnail in the local Document
        }

        public override void VisitSegment(Library.Base.Segment segment)
        {
            Library.Base.ISegment seg = Guard.ArgumentNullOrWrongType<Library.Base.ISegment>("Segment", segment);
            string localUri;
            if (this.Remap(seg.ThumbnailRemote, out localUri))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Scene Thumbnail {0} --> {1}", seg.ThumbnailRemote, localUri));
                seg.Thumbnail = localUri;
            }
        }

        public override void VisitDeviceTrackProperty(Library.Base.DeviceTrackProperty dtp)
        {
            Library.Base.IDeviceTrackProperty dev = Guard.ArgumentNullOrWrongType<Library.Base.IDeviceTrackProperty>("DeviceTrackProperty", dtp);
            string localUri;
            if (this.Remap(dev.ThumbnailRemote, out localUri))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping DeviceTrackProperty Thumbnail {0} --> {1}", dev.ThumbnailRemote, localUri));
                dev.Thumbnail = localUri;
            }
        }

        public override void VisitGraphicDataOverlay(Library.Base.GraphicDataOverlay go)
        {
            // GraphicDataOverlay has no such path
        }

        #endregion
    }
}
