/*
 * Walks a document's elements and queues a background download for each media file the visitor
 * still needs. Every Visit method passes its element's local and remote values to
 * ShouldCreateJobFor. That check lets a file through only when no local copy exists, its referer
 * bit is in MediaSet, a remote value exists and no job is already scheduled for it. It then asks
 * the inherited CreateJobFor for the job. Most failures to create a job are only logged. Video
 * media is stricter: it downloads only the PreviewPD file, throws when that file is missing,
 * unsupported or cannot be queued, and rewrites LocalURL and OriginalFilename.
 */
using System;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

using ReporterLib = Renmevik.Component.ReporterLib;

namespace Renmevik.Library.Publishing
{
    public class LocalMediaDownloadVisitor : MediaDownloadVisitorBase
    {
        /// <summary>
        /// All three dependencies go to the base class. The job creation and lookup used below
        /// (CreateJobFor, IsJobScheduledFor) are inherited.
        /// </summary>
        public LocalMediaDownloadVisitor(IBackgroundDownloadManager downloadManager, IMediaManager mediaManager, Guid sessionId)
            : base(downloadManager, mediaManager, sessionId)
        { }

        public override void VisitAudioComment(AudioComment comment)
        {
            var o = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);

            // The plain property is checked as the local copy and the Remote one as the source to
            // fetch. A value already present locally queues nothing.
            if (ShouldCreateJobFor(o.AudioURL, o.AudioURLRemote, MediaReferer.AudioComment))
            {
                // A null job is only logged, so one file that cannot be queued does not stop the
                // rest of the visit.
                IBackgroundTransferJob job = CreateJobFor(o.AudioURLRemote);
                if (job == null)
                {
                    string message = string.Format("Unable to create download job for audio comment ({0})", o.AudioURLRemote);
                    ReporterLib.LogHelper.LogError(Logger, message, 0);
                }
            }
        }

        public override void VisitDocument(Document document)
        {
            var o = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);

            // The document thumbnail is queued before MediaRootDir is taken from the document.
            if (ShouldCreateJobFor(o.Thumbnail, o.ThumbnailRemote, MediaReferer.DocumentThumbnail))
            {
                IBackgroundTransferJob job = CreateJobFor(o.ThumbnailRemote);
                if (job == null)
                {
                    string message = string.Format("Unable to create download job for document thumbnail ({0})", o.ThumbnailRemote);
                    ReporterLib.LogHelper.LogError(Logger, message, 0);
                }
            }

            // Give document access to its media root folder
            MediaRootDir = document.MediaRootDir;
        }

        public override void VisitDrawing(Drawing drawing)
        {
            var o = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);

            if (ShouldCreateJobFor(o.ImageUri, o.ImageUriRemote, MediaReferer.DrawingImage))
            {
                IBackgroundTransferJob job = CreateJobFor(o.ImageUriRemote);
                if (job == null)
                {
                    string message = string.Format("Unable to create download job for drawing ({0})", o.ImageUriRemote);
                    ReporterLib.LogHelper.LogError(Logger, message, 0);
                }
            }
        }

        public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            var o = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);

            if (ShouldCreateJobFor(o.DownloadURL, o.DownloadURLRemote, MediaReferer.FileAttachment))
            {
                IBackgroundTransferJob job = CreateJobFor(o.DownloadURLRemote);
                if (job == null)
                {
                    string message = string.Format("Unable to create download job for file description item ({0})", o.DownloadURLRemote);
                    ReporterLib.LogHelper.LogError(Logger, message, 0);
                }
            }
        }

        public override void VisitMedia(Media media)
        {
            var o = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);

            MediaReferer referer;

            // Thumbnail

            if (ShouldCreateJobFor(o.Thumbnail, o.ThumbnailRemote, MediaReferer.MediaThumbnail))
            {
                IBackgroundTransferJob job = CreateJobFor(o.ThumbnailRemote);
                if (job == null)
                {
                    string message = string.Format("Unable to create download job for media thumbnail ({0})", o.ThumbnailRemote);
                    ReporterLib.LogHelper.LogError(Logger, message, 0);
                }
            }

            // LocalURL and PreviewPDURL

            referer = (media.VideoProperties != null) ? MediaReferer.Video : MediaReferer.DataSource;
            // Media with VideoProperties takes this branch. Here LocalURL is never fetched, only
            // PreviewPD, and every failure throws and so aborts the visit. Other media is gated by
            // the DataSource bit instead of Video.
            if (referer == MediaReferer.Video)
            {
                // Micro-fitting: LocalURL => export PreviewPDURL instead
                if (string.IsNullOrEmpty(o.PreviewPDURLRemote))
                {
                    string message = string.Format("The document you are attempting to download misses a mandatory media file (PreviewPD)");
                    ReporterLib.LogHelper.LogError(Logger, message);
                    throw new Exception(message);
                }

                // Micro-fitting: verify we support it
                if (IsMediaTypeSupported(o.PreviewPDURLRemote) == false)
                {
                    string message = string.Format("The document you are attempting to download contains PDPreview media file whose format is not supported by your device");
                    ReporterLib.LogHelper.LogError(Logger, message);
                    ReporterLib.LogHelper.LogError(Logger, string.Format("PreviewPDURL is {0}", o.PreviewPDURLRemote));
                    throw new Exception(message);
                }

                if (ShouldCreateJobFor(o.PreviewPDURL, o.PreviewPDURLRemote, MediaReferer.Video))
                {
                    IBackgroundTransferJob job = CreateJobFor(o.PreviewPDURLRemote);
                    if (job == null)
                    {
                        string message = string.Format("Unable to create download job for media PreviewPDURL ({0})", o.PreviewPDURLRemote);
                        ReporterLib.LogHelper.LogError(Logger, message);
                        throw new Exception(message);
                    }
                }

                // LocalURL is cleared for every video media, whether or not a job was queued.
                // OriginalFilename keeps its base name and takes the PreviewPD extension, from the
                // local path when set and otherwise from the remote one. For example, "clip.mov"
                // with remote "videos/x.mp4" becomes "clip.mp4".
                media.LocalURL = null;
                string name = System.IO.Path.GetFileNameWithoutExtension(media.OriginalFilename);
                name += System.IO.Path.GetExtension(string.IsNullOrEmpty(media.PreviewPDURL) ? o.PreviewPDURLRemote : media.PreviewPDURL);
                media.OriginalFilename = name;
            }
            else
            {
                // For non-video media the local and PreviewPD files are checked separately, so
                // either, both or neither may be queued. A null job here is logged, not thrown.
                if (ShouldCreateJobFor(o.LocalURL, o.LocalURLRemote, referer))
                {
                    IBackgroundTransferJob job = CreateJobFor(o.LocalURLRemote);
                    if (job == null)
                    {
                        string message = string.Format("Unable to create download job for media local URL ({0})", o.LocalURLRemote);
                        ReporterLib.LogHelper.LogError(Logger, message);
                    }
                }

                if (ShouldCreateJobFor(o.PreviewPDURL, o.PreviewPDURLRemote, referer))
                {
                    IBackgroundTransferJob job = CreateJobFor(o.PreviewPDURLRemote);
                    if (job == null)
                    {
                        string message = string.Format("Unable to create download job for media preview PD URL ({0})", o.PreviewPDURLRemote);
                        ReporterLib.LogHelper.LogError(Logger, message);
                    }
                }
            }
        }

        /// <summary>
        /// Scenes queue nothing, so no SceneThumbnail download is ever created by this visitor.
        /// </summary>
        public override void VisitScene(Scene scene)
        {
        }

        public override void VisitSegment(Segment segment)
        {
            var o = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);

            if (ShouldCreateJobFor(o.Thumbnail, o.ThumbnailRemote, MediaReferer.SegmentThumbnail))
            {
                IBackgroundTransferJob job = CreateJobFor(o.ThumbnailRemote);
                if (job == null)
                {
                    string message = string.Format("Unable to create download job for segment thumbnail ({0})", o.ThumbnailRemote);
                    ReporterLib.LogHelper.LogError(Logger, message, 0);
                }
            }
        }

        public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            var o = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);
            // The referer comes from the property itself, so which MediaSet bit gates this
            // thumbnail can differ from one property to the next.
            MediaReferer referer = RefererHelper.GetThumbnailReferer(dtp);

            if (ShouldCreateJobFor(o.Thumbnail, o.ThumbnailRemote, referer))
            {
                IBackgroundTransferJob job = CreateJobFor(o.ThumbnailRemote);
                if (job == null)
                {
                    string message = string.Format("Unable to create download job for DeviceTrackProperty thumbnail ({0})", o.ThumbnailRemote);
                    ReporterLib.LogHelper.LogError(Logger, message, 0);
                }
            }
        }

        /// <summary>
        /// Overlays queue nothing.
        /// </summary>
        public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
        }

        /// <summary>
        /// MediaSet is used as a flags mask. If it were AllButVideo (1983), a Video (64) referer
        /// gives 1983 &amp; 64 = 0 and is skipped. The IsJobScheduledFor test keeps a remote value
        /// that several elements share from being queued twice.
        /// </summary>
        protected bool ShouldCreateJobFor(string localSource, string remoteSource, MediaReferer referer)
        {
            if (string.IsNullOrEmpty(localSource) == false)
                return false;

            return ((MediaSet & referer) != 0
                      && string.IsNullOrEmpty(remoteSource) == false
                      && IsJobScheduledFor(remoteSource) == false);
        }

        protected bool ShouldCreateJobFor(Uri localSource, Uri remoteSource, MediaReferer referer)
        {
            if (localSource != null)
                return false;

            if (remoteSource == null)
                return false;

            return ShouldCreateJobFor(remoteSource.LocalPath, referer);
        }
    }
}
