/*
 * Overwrites each local field of a document tree with its remote counterpart wherever a remote
 * value is present, and leaves the local value as it is where none is. It mirrors
 * CopyLocalToRemoteVisitor field for field. It uses the same Guard.ArgumentNullOrWrongType access
 * and the same no-op for Scene and GraphicDataOverlay.
 */
namespace Renmevik.Library.Synchronization.RemoteDocumentToUpdate
{
    using Renmevik.Common;
    using Renmevik.Library.Base;
    using Renmevik.Model.Session;

    public class CopyRemoteToLocalVisitor :
        ILocalVisitor
    {
        /// <summary>
        /// The media manager argument is neither stored nor used.
        /// </summary>
        public CopyRemoteToLocalVisitor(IMediaManager mediaManager)
        {
            
        }

        #region Overrides of VisitorBase

        public virtual void VisitAudioComment(AudioComment comment)
        {
            IAudioComment acomment =
                Guard.ArgumentNullOrWrongType<IAudioComment>(
                    "AudioComment", comment);

            // Here and in VisitDrawing, only a null remote value is skipped, so an empty
            // AudioURLRemote replaces AudioURL with an empty string; elsewhere empty remote values
            // are skipped.
            if (acomment.AudioURLRemote != null)
            {
                acomment.AudioURL = acomment.AudioURLRemote;
            }
        }

        public virtual void VisitDocument(Document document)
        {
            IDocument doc =
                Guard.ArgumentNullOrWrongType<IDocument>(
                    "Document", document);

            if (!string.IsNullOrEmpty(doc.ThumbnailRemote))
            {
                doc.Thumbnail = doc.ThumbnailRemote;
            }
        }

        public virtual void VisitDrawing(Drawing drawing)
        {
            IDrawing drwg =
                Guard.ArgumentNullOrWrongType<IDrawing>(
                    "Drawing", drawing);

            if (drwg.ImageUriRemote != null)
            {
                drwg.ImageUri = drwg.ImageUriRemote;
            }
        }

        public virtual void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            IAttachedFile attachment =
                Guard.ArgumentNullOrWrongType<IAttachedFile>(
                    "FileDescriptionItem", fileDescItem);

            if (!string.IsNullOrEmpty(attachment.DownloadURLRemote))
            {
                // The remote value is read through IAttachedFile and written to the
                // FileDescriptionItem's own DownloadURL.
                fileDescItem.DownloadURL = attachment.DownloadURLRemote;
            }
        }

        public virtual void VisitMedia(Media media)
        {
            IMedia media1 =
                Guard.ArgumentNullOrWrongType<IMedia>(
                    "Media", media);

            // The three pairs are handled independently, so a media item can have some local
            // fields replaced and others untouched. For example, ThumbnailRemote "t.jpg" with an
            // empty LocalURLRemote replaces Thumbnail only.
            if (!string.IsNullOrEmpty(media1.ThumbnailRemote))
            {
                media1.Thumbnail = media1.ThumbnailRemote;
            }
            if (!string.IsNullOrEmpty(media1.LocalURLRemote))
            {
                media1.LocalURL = media1.LocalURLRemote;
            }
            if (!string.IsNullOrEmpty(media1.PreviewPDURLRemote))
            {
                media1.PreviewPDURL = media1.PreviewPDURLRemote;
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

            if (!string.IsNullOrEmpty(seg.ThumbnailRemote))
            {
                seg.Thumbnail = seg.ThumbnailRemote;
            }
        }

        public virtual void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            IDeviceTrackProperty dTp =
                Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>(
                    "DeviceTrackProperty", dtp);

            if (!string.IsNullOrEmpty(dTp.ThumbnailRemote))
            {
                dTp.Thumbnail = dTp.ThumbnailRemote;
            }
        }

        public virtual void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
            // Do nothing
        }

        #endregion
    }
}
