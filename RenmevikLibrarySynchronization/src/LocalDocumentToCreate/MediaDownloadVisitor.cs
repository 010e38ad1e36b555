/*
 * Walks a document tree and queues a background download job for each remote media reference that
 * the base class's ShouldCreateJobFor accepts. Each reference is tagged with a MediaReferer kind.
 * In most branches, a failure to create a job is only logged and the walk goes on. For media that
 * have VideoProperties, however, a missing or unsupported PreviewPD file, or a failed job for it,
 * throws and stops the walk. VisitDocument also copies the document's MediaRootDir into the base.
 * Jobs are created under the constructor's session id, which DocumentMediaDownloader later uses
 * for registration and remapping.
 */
using System;
using System.IO;

using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;
using Renmevik.Common;

namespace Renmevik.Library.Synchronization.LocalDocumentToCreate
{
    public class MediaDownloadVisitor : MediaDownloadVisitorBase
    {
        public MediaDownloadVisitor(IBackgroundDownloadManager downloadManager,
                                    IMediaManager mediaManager,
                                    Guid sessionId) :
            base(downloadManager, mediaManager, sessionId)
        {
        }

        public override void VisitAudioComment(AudioComment comment)
        {
            IAudioComment audioComment = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);
            // The MediaReferer tells the base what kind of reference this is when it decides
            // whether a job is needed.
            if (ShouldCreateJobFor(audioComment.AudioURLRemote, MediaReferer.Sequence_AudioComment))
            {
                IBackgroundTransferJob job = CreateJobFor(audioComment.AudioURLRemote);
                // A null job is logged but not thrown; the remaining nodes are still visited.
                if (job == null)
                {
                    string message = String.Format("Unable to create download job for audio comment ({0})", audioComment.AudioURLRemote);
                    LogHelper.LogError(Logger, message);
                }
            }
        }

        public override void VisitDocument(Document document)
        {
            IDocument doc = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);
            if (ShouldCreateJobFor(doc.ThumbnailRemote, MediaReferer.Document_Thumbnail))
            {
                IBackgroundTransferJob job = CreateJobFor(doc.ThumbnailRemote);
                if (job == null)
                {
                    string message = String.Format("Unable to create download job for document thumbnail ({0})", doc.ThumbnailRemote);
                    LogHelper.LogError(Logger, message);
                }
            }
            // The root folder is copied into the base only after the document thumbnail job has
            // been requested.
            base.MediaRootDir = document.MediaRootDir;
        }

        public override void VisitDrawing(Drawing drawing)
        {
            IDrawing drawingIf = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);
            if (ShouldCreateJobFor(drawingIf.ImageUriRemote, MediaReferer.Drawing_Source))
            {
                IBackgroundTransferJob job = CreateJobFor(drawingIf.ImageUriRemote);
                if (job == null)
                {
                    string message = String.Format("Unable to create download job for drawing ({0})", drawingIf.ImageUriRemote);
                    LogHelper.LogError(Logger, message);
                }
            }
        }

        public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            IAttachedFile fileDescIf = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
            if (ShouldCreateJobFor(fileDescIf.DownloadURLRemote, MediaReferer.AttachedFile_CommitedFile))
            {
                IBackgroundTransferJob job = CreateJobFor(fileDescIf.DownloadURLRemote);
                if (job == null)
                {
                    string message = String.Format("Unable to create download job for file description item ({0})", fileDescIf.DownloadURLRemote);
                    LogHelper.LogError(Logger, message);
                }
            }
        }

        public override void VisitMedia(Media media)
        {
            IMedia mediaIf = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);

            if (ShouldCreateJobFor(mediaIf.ThumbnailRemote, MediaReferer.Media_ThumbnailJpg))
            {
                IBackgroundTransferJob job = CreateJobFor(mediaIf.ThumbnailRemote);
                if (job == null)
                {
                    string message = String.Format("Unable to create download job for media thumbnail ({0})", mediaIf.ThumbnailRemote);
                    LogHelper.LogError(Logger, message);
                }
            }

            // The kind is chosen by VideoProperties. If it is non-null, only the PreviewPD file is
            // downloaded and it is mandatory. If it is null, LocalURL and PreviewPD are each
            // queued if the base accepts them.
            MediaReferer localSourceReferer = mediaIf.VideoProperties != null ? MediaReferer.Media_OriginalVideoFile : MediaReferer.Media_OriginalFile;
            //Hold on, we are dealing with iSaveNSend Device media
            if (localSourceReferer == MediaReferer.Media_OriginalVideoFile)
            {
                // For video media a missing PreviewPD is fatal, unlike any other missing reference
                // in this visitor.
                if (string.IsNullOrEmpty(mediaIf.PreviewPDURLRemote))
                {
                    string message = String.Format("The document you are attempting to download misses a mandatory media file (PreviewPD)");
                    LogHelper.LogError(Logger, message);
                    throw new Exception(message);
                }
                else
                {
                    //Are we dealing with jpg previewpdx??
                    if (!IsMediaTypeSupported(mediaIf.PreviewPDURLRemote))
                    {
                        string message = String.Format("The document you are attempting to download contains PDPreview media file whose format is not supported by your device");
                        LogHelper.LogError(Logger, message);
                        LogHelper.LogError(Logger, String.Format("PreviewPDURL is {0}", mediaIf.PreviewPDURLRemote));
                        throw new Exception(message);
                    }
                }
                // The PreviewPD file is queued under the video referer, since it stands in for the
                // original video file.
                if (ShouldCreateJobFor(mediaIf.PreviewPDURLRemote, localSourceReferer))
                {
                    IBackgroundTransferJob job = CreateJobFor(mediaIf.PreviewPDURLRemote);
                    if (job == null)
                    {
                        string message = String.Format("Unable to create download job for media PreviewPDURL ({0})", mediaIf.PreviewPDURLRemote);
                        LogHelper.LogError(Logger, message);
                        // Here a null job throws, unlike the non-video branch, where the same
                        // failure is only logged.
                        throw new Exception(message);
                    }
                }
                // LocalURL is cleared because no job is queued for the original video file; only
                // the PreviewPD file is downloaded.
                media.LocalURL = null;

                //Adjust the original media name since we are only dealing with jpeg filles
                //i's a safe way to deal with jpeg preview pdx only
                string originalFileName = Path.GetFileNameWithoutExtension(media.OriginalFilename);
                originalFileName += Path.GetExtension(media.PreviewPDURL);
                media.OriginalFilename = originalFileName;
            }
            else
            {
                // Non-video media: both files share the one referer, and either job may fail
                // independently with only a logged error.
                if (ShouldCreateJobFor(mediaIf.LocalURLRemote, localSourceReferer))
                {
                    IBackgroundTransferJob job = CreateJobFor(mediaIf.LocalURLRemote);
                    if (job == null)
                    {
                        string message = String.Format("Unable to create download job for media local URL ({0})", mediaIf.LocalURLRemote);
                        LogHelper.LogError(Logger, message);
                    }
                }

                if (ShouldCreateJobFor(mediaIf.PreviewPDURLRemote, localSourceReferer))
                {
                    IBackgroundTransferJob job = CreateJobFor(mediaIf.PreviewPDURLRemote);
                    if (job == null)
                    {
                        string message = String.Format("Unable to create download job for media preview PD URL ({0})", mediaIf.PreviewPDURLRemote);
                        LogHelper.LogError(Logger, message);
                    }
                }
            }
        }

        /// <summary>
        /// Scenes carry no downloadable media here.
        /// </summary>
        public override void VisitScene(Scene scene)
        {
        }

        public override void VisitSegment(Segment segment)
        {
            ISegment segmentIf = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);
            if (ShouldCreateJobFor(segmentIf.ThumbnailRemote, MediaReferer.Segment_Thumbnail))
            {
                IBackgroundTransferJob job = CreateJobFor(segmentIf.ThumbnailRemote);
                if (job == null)
                {
                    string message = String.Format("Unable to create download job for segment thumbnail ({0})", segmentIf.ThumbnailRemote);
                    LogHelper.LogError(Logger, message);
                }
            }
        }

        public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            IDeviceTrackProperty deviceTrackPropertyIf = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);

            // The thumbnail kind depends on the property itself, as RefererHelper decides, instead
            // of being a fixed value.
            MediaReferer thumbnailReferer = RefererHelper.GetThumbnailReferer(dtp);

            if (ShouldCreateJobFor(deviceTrackPropertyIf.ThumbnailRemote, thumbnailReferer))
            {
                IBackgroundTransferJob job = CreateJobFor(deviceTrackPropertyIf.ThumbnailRemote);
                if (job == null)
                {
                    string message = String.Format("Unable to create download job for DeviceTrackProperty thumbnail ({0})", deviceTrackPropertyIf.ThumbnailRemote);
                    LogHelper.LogError(Logger, message);
                }
            }
        }

        /// <summary>
        /// Overlays queue no downloads.
        /// </summary>
        public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
        }
    }
}
