/*
 * Narrows the publishing MediaConversionVisitor to items that still lack a remote value. Each
 * override returns early when the local value is missing or a remote value already exists, and
 * otherwise hands the node to the base visitor. Media is the exception: it handles only its
 * thumbnail here, creating an image conversion job directly. Scene does nothing.
 */
namespace Renmevik.Library.Synchronization.RemoteDocumentToUpdate
{
    using System;

    using Renmevik.Common;
    using Renmevik.Library.Base;
    using Renmevik.Library.Publishing;
    using Renmevik.Model.Session;
    using Renmevik.Publishing.MediaConversionService;

    public class MediaConversionVisitor :
        Library.Publishing.MediaConversionVisitor
    {
        /// <summary>
        /// All three arguments go straight to the base visitor.
        /// </summary>
        public MediaConversionVisitor(
            IMediaConversionManager conversionManager, IMediaManager mediaManager, Guid sessionId)
            : base(conversionManager, mediaManager, sessionId)
        {
        }

        #region Overrides of MediaConversionVisitor

        public override void VisitAudioComment(AudioComment comment)
        {
            IAudioComment acomment =
                Guard.ArgumentNullOrWrongType<IAudioComment>(
                    "AudioComment", comment);
            // As in VisitDrawing, null is the only unset value for these fields, so an empty
            // AudioURL still reaches the base visitor.
            if (acomment.AudioURL == null || acomment.AudioURLRemote != null)
            {
                return;
            }
            base.VisitAudioComment(comment);
        }

        public override void VisitDocument(Document document)
        {
            IDocument doc =
                Guard.ArgumentNullOrWrongType<IDocument>(
                    "Document", document);
            // For example, Thumbnail "d.png" with ThumbnailRemote null reaches the base, while the
            // same thumbnail with ThumbnailRemote "x" returns here.
            if (String.IsNullOrEmpty(doc.Thumbnail) || !String.IsNullOrEmpty(doc.ThumbnailRemote))
            {
                return;
            }
            base.VisitDocument(document);
        }

        public override void VisitDrawing(Drawing drawing)
        {
            IDrawing drwg =
                Guard.ArgumentNullOrWrongType<IDrawing>(
                    "Drawing", drawing);
            if (drwg.ImageUri == null || drwg.ImageUriRemote != null)
            {
                return;
            }
            base.VisitDrawing(drawing);
        }

        public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            IAttachedFile attachement =
                Guard.ArgumentNullOrWrongType<IAttachedFile>(
                    "FileDescriptionItem", fileDescItem);
            if (String.IsNullOrEmpty(fileDescItem.DownloadURL) || !String.IsNullOrEmpty(attachement.DownloadURLRemote))
            {
                return;
            }
            base.VisitFileDescriptionItem(fileDescItem);
        }

        public override void VisitMedia(Media media)
        {
            IMedia mediatouseremote =
                Guard.ArgumentNullOrWrongType<IMedia>(
                    "Media", media);
            // Base VisitMedia is never called, so this visitor creates no conversion job for a
            // media item's LocalURL or PreviewPDURL.
            if (String.IsNullOrEmpty(mediatouseremote.Thumbnail) || !String.IsNullOrEmpty(mediatouseremote.ThumbnailRemote))
            {
                return;
            }

            if (ConvertThumbnails)
            {
                // A thumbnail that IsJobScheduledFor already reports gets no second job, and a
                // null profile for the concrete media type also means no job is created.
                if (!IsJobScheduledFor(media.Thumbnail))
                {
                    var profile =
                        GetEncodingProfileFor(media.GetType(), MediaType.Image);
                    if (profile != null)
                    {
                        var imageJob =
                            CreateJobFor(media.Thumbnail, MediaType.Image);
                        // The profile is set on the job returned by CreateJobFor, and nothing else
                        // on the job is configured here.
                        imageJob.EncodingProfile = profile;
                    }
                }
            }
        }

        public override void VisitScene(Scene scene)
        {
            // Do nothing
        }

        public override void VisitSegment(Segment segment)
        {
            ISegment seg =
                Guard.ArgumentNullOrWrongType<ISegment>(
                    "Segment", segment);
            if (String.IsNullOrEmpty(seg.Thumbnail) || !String.IsNullOrEmpty(seg.ThumbnailRemote))
            {
                return;
            }
            base.VisitSegment(segment);
        }

        public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            IDeviceTrackProperty dTp =
                Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>(
                    "DeviceTrackProperty", dtp);

            if (String.IsNullOrEmpty(dTp.Thumbnail) || !String.IsNullOrEmpty(dTp.ThumbnailRemote))
            {
                return;
            }
            base.VisitDeviceTrackProperty(dtp);
        }

        #endregion
    }
}
