/*
 * Fills each empty remote field of a document tree from its local counterpart and leaves remote
 * values that are already set alone. Every Visit method reads its node through
 * Guard.ArgumentNullOrWrongType as the interface type, checks the remote field and copies the
 * local one when needed. Scene and GraphicDataOverlay have nothing copied.
 * CopyRemoteToLocalVisitor performs the reverse copy.
 */
namespace Renmevik.Library.Synchronization.RemoteDocumentToUpdate
{
    using Renmevik.Common;
    using Renmevik.Library.Base;
    using Renmevik.Model.Session;

    public class CopyLocalToRemoteVisitor :
        ILocalVisitor
    {
        /// <summary>
        /// The media manager argument is neither stored nor used.
        /// </summary>
        public CopyLocalToRemoteVisitor(IMediaManager mediaManager)
        {
            
        }

        #region Overrides of VisitorBase

        public virtual void VisitAudioComment(AudioComment comment)
        {
            IAudioComment acomment =
                Guard.ArgumentNullOrWrongType<IAudioComment>(
                    "AudioComment", comment);

            // Here and in VisitDrawing, only null counts as unset, so an empty remote string is
            // kept; the other methods also treat an empty string as unset.
            if (acomment.AudioURLRemote == null)
            {
                acomment.AudioURLRemote = acomment.AudioURL;
            }
        }

        public virtual void VisitDocument(Document document)
        {
            IDocument doc =
                Guard.ArgumentNullOrWrongType<IDocument>(
                    "Document", document);

            if (string.IsNullOrEmpty(doc.ThumbnailRemote))
            {
                doc.ThumbnailRemote = doc.Thumbnail;
            }
        }

        public virtual void VisitDrawing(Drawing drawing)
        {
            IDrawing drwg =
                Guard.ArgumentNullOrWrongType<IDrawing>(
                    "Drawing", drawing);

            if (drwg.ImageUriRemote == null)
            {
                drwg.ImageUriRemote = drwg.ImageUri;
            }
        }

        public virtual void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            IAttachedFile attachment =
                Guard.ArgumentNullOrWrongType<IAttachedFile>(
                    "FileDescriptionItem", fileDescItem);

            if (string.IsNullOrEmpty(attachment.DownloadURLRemote))
            {
                // The value is read from the FileDescriptionItem's own DownloadURL and written
                // through the IAttachedFile view.
                attachment.DownloadURLRemote = fileDescItem.DownloadURL;
            }
        }

        public virtual void VisitMedia(Media media)
        {
            IMedia media1 =
                Guard.ArgumentNullOrWrongType<IMedia>(
                    "Media", media);

            // Each of the three fields is checked on its own. For example, with Thumbnail "a.jpg",
            // ThumbnailRemote "" and LocalURLRemote "r.mp4", only ThumbnailRemote changes, to
            // "a.jpg".
            if (string.IsNullOrEmpty(media1.ThumbnailRemote))
            {
                media1.ThumbnailRemote = media1.Thumbnail;
            }
            if (string.IsNullOrEmpty(media1.LocalURLRemote))
            {
                media1.LocalURLRemote = media1.LocalURL;
            }
            if (string.IsNullOrEmpty(media1.PreviewPDURLRemote))
            {
                media1.PreviewPDURLRemote = media1.PreviewPDURL;
            }
        }

        public virtual void VisitScene(Scene scene)
        {
            // Do nothing
        }

        public virtual void VisitSegment(Segment segment)
        {
            ISegment seg =
                Guard.ArgumentNullOrWrongType<ISegment>(
                    "Segment", segment);

            if (string.IsNullOrEmpty(seg.ThumbnailRemote))
            {
                seg.ThumbnailRemote = seg.Thumbnail;
            }
        }

        public virtual void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            IDeviceTrackProperty dTp =
                Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>(
                    "DeviceTrackProperty", dtp);

            if (string.IsNullOrEmpty(dTp.ThumbnailRemote))
            {
                dTp.ThumbnailRemote = dTp.Thumbnail;
            }
        }

        public virtual void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
            // Do nothing
        }
        #endregion
    }
}
