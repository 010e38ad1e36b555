/*
 * Walks a document's nodes and queues a background download for each piece of media that has a
 * remote address but no local one yet, using the download manager, media manager and session
 * passed to the base. Each Visit method pulls its node's remote and local paths, asks
 * ShouldCreateJobFor whether a job is needed, then calls CreateJobFor. A job that cannot be
 * created is only logged, except for video preview files, where it throws. Video media fetch the
 * PreviewPD file in place of the local media file. VisitDocument also copies MediaRootDir onto the
 * visitor, so it is available once the visit is done.
 */
using System;
using System.IO;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Library.Synchronization.LocalDocumentToUpdate
{
    /// <summary>
    /// Shallow visitor collecting all media to download...
    /// It only enumerates references...not media component.
    /// </summary>
    public class MediaDownloadVisitor : MediaDownloadVisitorBase
    {
        #region Constructor

        /// <summary>
        /// The three services go straight to the base class, which creates the jobs; this
        /// constructor only sets the media set.
        /// </summary>
        public MediaDownloadVisitor(IBackgroundDownloadManager downloadManager, IMediaManager mediaManager, Guid sessionId)
            : base(downloadManager, mediaManager, sessionId)
        {
            // Jobs for this visitor are tagged as a synchronization extract.
            this.MediaSet = MediaReferer.SynchronizationExtract;
        }

        #endregion

        #region Visitor Methods

        public override void VisitAudioComment(AudioComment comment)
        {
            IAudioComment audioComment = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);
            // A job is created only when a remote URL exists and no local file is resolved yet.
            if (this.ShouldCreateJobFor(audioComment.AudioURLRemote, audioComment.AudioURL, MediaReferer.AudioComment))
            {
                // A null job is logged as an error but not thrown, so the visit goes on and the
                // other media of the document are still queued.
                IBackgroundTransferJob job = this.CreateJobFor(audioComment.AudioURLRemote);
                if (job == null)
                {
                    string warning = string.Format("Unable to create download job for audio comment ({0})", audioComment.AudioURLRemote);
                    LogHelper.LogError(Logger, warning);
                }
            }
        }

        /// <summary>
        /// The thumbnail check runs first; MediaRootDir is copied below whether or not a thumbnail
        /// job was created.
        /// </summary>
        public override void VisitDocument(Document document)
        {
            IDocument doc = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);
            if (this.ShouldCreateJobFor(doc.ThumbnailRemote, doc.Thumbnail, MediaReferer.DocumentThumbnail))
            {
                IBackgroundTransferJob job = this.CreateJobFor(doc.ThumbnailRemote);
                if (job == null)
                {
                    string warning = string.Format("Unable to create download job for document thumbnail ({0})", doc.ThumbnailRemote);
                    LogHelper.LogError(Logger, warning);
                }
            }

            // Keep reference to the remote name of the document
            MediaRootDir = document.MediaRootDir;
        }

        /// <summary>
        /// Same pattern as the thumbnail visits: the drawing image is queued only if its remote URI
        /// is set and its local URI is not.
        /// </summary>
        public override void VisitDrawing(Drawing drawing)
        {
            IDrawing d = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);
            if (this.ShouldCreateJobFor(d.ImageUriRemote, d.ImageUri, MediaReferer.Drawing))
            {
                IBackgroundTransferJob job = this.CreateJobFor(d.ImageUriRemote);
                if (job == null)
                {
                    string warning = string.Format("Unable to create download job for drawing ({0})", d.ImageUriRemote);
                    LogHelper.LogError(Logger, warning);
                }
            }
        }

        /// <summary>
        /// The remote address is read through the IAttachedFile view, while the local one is read
        /// from the item as passed in.
        /// </summary>
        public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            IAttachedFile fileDesc = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
            if (this.ShouldCreateJobFor(fileDesc.DownloadURLRemote, fileDescItem.DownloadURL, MediaReferer.AttachedFile))
            {
                IBackgroundTransferJob job = this.CreateJobFor(fileDesc.DownloadURLRemote);
                if (job == null)
                {
                    string warning = string.Format("Unable to create download job for file attachment ({0})", fileDesc.DownloadURLRemote);
                    LogHelper.LogError(Logger, warning);
                }
            }
        }

        /// <summary>
        /// Media thumbnails are handled first in every case. After that, media with VideoProperties
        /// take the LocalMedia branch, which fetches only PreviewPD and returns early. All other
        /// media use the PiMediaLocalURL referer for both their local file and their PreviewPD
        /// file.
        /// </summary>
        public override void VisitMedia(Media media)
        {
            IMedia m = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);

            if (this.ShouldCreateJobFor(m.ThumbnailRemote, m.Thumbnail, MediaReferer.MediaThumbnail))
            {
                IBackgroundTransferJob job = this.CreateJobFor(m.ThumbnailRemote);
                if (job == null)
                {
                    string warning = string.Format("Unable to create download job for media thumbnail ({0})", m.ThumbnailRemote);
                    LogHelper.LogError(Logger, warning);
                }
            }

            // Handle PDMedia file download
            MediaReferer localMediaReferer = (media.VideoProperties != null) ? MediaReferer.LocalMedia : MediaReferer.PiMediaLocalURL;
            // For video media, the local media file is not downloaded at all; PreviewPD stands in
            // for it.
            if (localMediaReferer == MediaReferer.LocalMedia)
            {
                // PD tracks are still encapsulated in PDMedia containers
                // Download PreviewPD instead of Local Media
                if (string.IsNullOrEmpty(m.PreviewPDURLRemote))
                {
                    // The exception leaves the visitor, so a video without a remote PreviewPD
                    // address stops processing at this node.
                    string error = string.Format("The document you are attempting to download misses a mandatory media file (PreviewPD)");
                    LogHelper.LogError(Logger, error);
                    throw new Exception(error);
                }

                // The format check runs before any job is queued, so an unsupported preview never
                // starts a download.
                if (!this.IsMediaTypeSupported(m.PreviewPDURLRemote))
                {
                    string error = string.Format("The document you are attempting to download contains PDPreview media file whose format is not supported by your device");
                    LogHelper.LogError(Logger, error);
                    LogHelper.LogError(Logger, String.Format("PreviewPDURL is {0}", m.PreviewPDURLRemote));
                    throw new Exception(error);
                }

                // If PreviewPDURL is already set locally, no job is made, but LocalURL and
                // OriginalFilename are still rewritten below.
                if ( this.ShouldCreateJobFor(m.PreviewPDURLRemote, m.PreviewPDURL, MediaReferer.LocalMedia) )
                {
                    IBackgroundTransferJob job = this.CreateJobFor(m.PreviewPDURLRemote);
                    if (job == null)
                    {
                        string warning = string.Format("Unable to create download job for media PreviewPDURL ({0})", m.PreviewPDURLRemote);
                        LogHelper.LogError(Logger, warning);
                        // Unlike the other cases, a failed job here throws, because the video
                        // would have no playable file.
                        throw new Exception(warning);
                    }
                }

                // Clear LocalURL
                media.LocalURL = null;
                // The file name keeps its base and takes the preview's extension, the local one if
                // set, otherwise the remote one. For example, OriginalFilename "clip.mov" with no
                // local preview and remote ".../clip.mp4" becomes "clip.mp4".
                string originalFilename = Path.GetFileNameWithoutExtension(media.OriginalFilename);

                // Adapt PreviewURL extension...
                originalFilename += Path.GetExtension(string.IsNullOrEmpty(media.PreviewPDURL) ? m.PreviewPDURLRemote : media.PreviewPDURL);

                media.OriginalFilename = originalFilename;
                // The return skips the generic PreviewPD handling below, so no second job is made
                // for it.
                return;
            }
            else if (this.ShouldCreateJobFor(m.LocalURLRemote, m.LocalURL, localMediaReferer))
            {
                // Non-video media download their local file under the PiMediaLocalURL referer,
                // with a null job only logged.
                IBackgroundTransferJob job = this.CreateJobFor(m.LocalURLRemote);
                if (job == null)
                {
                    string warning = string.Format("Unable to create download job for media local URL ({0})", m.LocalURLRemote);
                    LogHelper.LogError(Logger, warning);
                }
            }

            // Handle PreviewPD media file download
            if (this.ShouldCreateJobFor(m.PreviewPDURLRemote, m.PreviewPDURL,  localMediaReferer ))
            {
                // This runs only for non-video media, since the video branch has already returned;
                // both files of such media share one referer.
                IBackgroundTransferJob job = this.CreateJobFor(m.PreviewPDURLRemote);
                if (job == null)
                {
                    string warning = string.Format("Unable to create download job for media preview PD URL ({0})", m.PreviewPDURLRemote);
                    LogHelper.LogError(Logger, warning);
                }
            }
        }

        public override void VisitScene(Scene scene)
        {
            // Scene do not have a thumbnail (yet)
        }

        public override void VisitSegment(Segment segment)
        {
            ISegment s = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);
            if (this.ShouldCreateJobFor(s.ThumbnailRemote, s.Thumbnail, MediaReferer.SegmentThumbnail))
            {
                IBackgroundTransferJob job = this.CreateJobFor(s.ThumbnailRemote);
                if (job == null)
                {
                    string warning = string.Format("Unable to create download job for segment thumbnail ({0})", s.ThumbnailRemote);
                    LogHelper.LogError(Logger, warning);
                }
            }
        }

        public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            IDeviceTrackProperty d = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);

            // Unlike the other visits, the thumbnail referer is not a fixed value but is picked
            // for this property by RefererHelper.
            MediaReferer thumbReferer = RefererHelper.GetThumbnailReferer(dtp);
            if (this.ShouldCreateJobFor(d.ThumbnailRemote, d.Thumbnail, thumbReferer))
            {
                IBackgroundTransferJob job = this.CreateJobFor(d.ThumbnailRemote);
                if (job == null)
                {
                    string warning = string.Format("Unable to create download job for DeviceTrackProperty thumbnail ({0})", d.ThumbnailRemote);
                    LogHelper.LogError(Logger, warning);
                }
            }
        }

        /// <summary>
        /// Nothing is queued for overlays, so their visit does nothing.
        /// </summary>
        public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
            // GraphicDataOverlay has no such component
        }

        /// <summary>
        /// For example, remote "a.jpg" with local null reaches the base check, while remote "a.jpg"
        /// with local "x.jpg" returns false without calling the base. An empty string counts the
        /// same as null on either side.
        /// </summary>
        protected bool ShouldCreateJobFor(string remotePath, string localPath, MediaReferer referer)
        {
            // Both checks must pass before the base check: the remote path must be non-empty and
            // the local path still empty.
            return !string.IsNullOrEmpty(remotePath) && string.IsNullOrEmpty(localPath) && base.ShouldCreateJobFor(remotePath, referer);
        }

        /// <summary>
        /// The Uri overload keeps the same rule as the string one, with null standing for a missing
        /// path.
        /// </summary>
        protected bool ShouldCreateJobFor(Uri remotePath, Uri localPath, MediaReferer referer)
        {
            if (remotePath == null)
            {
                // Remote media is not available on the server...
                // No job is created...
                return false;
            }
            
            // A local URI that is present, even one whose file may not exist on disk, is enough to
            // skip the download.
            if (localPath != null)
            {
                // Local media file has been resolved
                // No job is created...
                return false;
            }

            // The base decides last, for example whether this remote path with this referer should
            // be queued at all.
            return base.ShouldCreateJobFor(remotePath, referer);
        }

        #endregion
    }
}
