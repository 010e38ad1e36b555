/*
 * Decides, per document node, which referenced files still need uploading and creates one
 * background transfer job for each. A reference qualifies when it has a local value and no remote
 * counterpart. It must also have no job already scheduled, so a file referenced by several nodes
 * is queued once; for example, a second Media node with the same Thumbnail adds no job. Each job's
 * Description is the local path or the URI's OriginalString. Scenes and graphic overlays queue
 * nothing.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Publishing.BackgroundTransferService;
using Renmevik.Model.Session;

namespace Renmevik.Library.Synchronization.RemoteDocumentToUpdate;

public class MediaUploadVisitor : MediaUploadVisitorBase
{
    public MediaUploadVisitor(IBackgroundTransferManager transferManager, IMediaManager mediaManager, Guid sessionId) :
        base(transferManager, mediaManager,  sessionId)
    {
    }

    #region  ILocalDocumentVisitor Members

    public override void VisitAudioComment(AudioComment comment)
    {
        IAudioComment audioComment = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);
        // URI-typed references are tested for null rather than empty. A null AudioURLRemote marks
        // the comment as not yet uploaded.
        if (audioComment.AudioURL != null && audioComment.AudioURLRemote == null && !IsJobScheduledFor(audioComment.AudioURL))
        {
            var job = this.CreateJobFor(audioComment.AudioURL);
            job.Description = audioComment.AudioURL.OriginalString;
        }
    }

    public override void VisitDocument(Document document)
    {
        IDocument doc = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);
        if (!String.IsNullOrEmpty(doc.Thumbnail) && String.IsNullOrEmpty(doc.ThumbnailRemote) && !IsJobScheduledFor(doc.Thumbnail))
        {
            var job = this.CreateJobFor(doc.Thumbnail);
            job.Description = doc.Thumbnail;
        }
    }

    public override void VisitDrawing(Drawing drawing)
    {
        IDrawing d = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);

        try
        {
            // Only the job creation is guarded. A BackgroundTransferException with code
            // ReportedMissing is logged and the visit goes on, so one missing image does not fail
            // the whole upload.
            if (d.ImageUri != null && d.ImageUriRemote == null && !IsJobScheduledFor(d.ImageUri))
            {
                var job = this.CreateJobFor(d.ImageUri);
                job.Description = d.ImageUri.OriginalString;
            }
        }
        catch (Exception ex)
        {
            // Any other exception, or another transfer code, is rethrown unchanged.
            if (ex is BackgroundTransferException && ((BackgroundTransferException)ex).Code == BackgroundTransferExceptionCode.ReportedMissing)
            {
                // Ignore missing image so to permit auto-repair
                LogHelper.LogException(this.Logger, "Drawing image will not be uploaded since reported missing", ex);
            }
            else
            {
                throw;
            }
        }
    }

    public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
    {
        IAttachedFile attachedFile = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
        if (!String.IsNullOrEmpty(attachedFile.DownloadURL) && String.IsNullOrEmpty(attachedFile.DownloadURLRemote) && !IsJobScheduledFor(attachedFile.DownloadURL))
        {
            var job = this.CreateJobFor(attachedFile.DownloadURL);
            job.Description = attachedFile.DownloadURL;
        }
    }

    public override void VisitMedia(Media media)
    {
        IMedia m = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
        // The three references are checked independently. For example, a Media with Thumbnail set,
        // ThumbnailRemote empty and LocalURLRemote already set gets a thumbnail job, and no job
        // for LocalURL.
        if (!String.IsNullOrEmpty(m.Thumbnail) && String.IsNullOrEmpty(m.ThumbnailRemote) && !IsJobScheduledFor(m.Thumbnail))
        {
            var job = this.CreateJobFor(m.Thumbnail);
            job.Description = m.Thumbnail;
        }
        if (!String.IsNullOrEmpty(m.LocalURL) && String.IsNullOrEmpty(m.LocalURLRemote) && !IsJobScheduledFor(m.LocalURL))
        {
            var job = this.CreateJobFor(m.LocalURL);
            job.Description = m.LocalURL;
        }
        if (!String.IsNullOrEmpty(m.PreviewPDURL) && String.IsNullOrEmpty(m.PreviewPDURLRemote) && !IsJobScheduledFor(m.PreviewPDURL))
        {
            var job = this.CreateJobFor(media.PreviewPDURL);
            job.Description = m.PreviewPDURL;
        }
    }

    /// <summary>
    /// Scenes carry nothing to upload here.
    /// </summary>
    public override void VisitScene(Scene scene)
    {
    }

    public override void VisitSegment(Segment segment)
    {
        ISegment seg = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);
        try
        {
            if (!String.IsNullOrEmpty(seg.Thumbnail) && String.IsNullOrEmpty(seg.ThumbnailRemote) && !IsJobScheduledFor(seg.Thumbnail))
            {
                var job = this.CreateJobFor(seg.Thumbnail);
                job.Description = seg.Thumbnail;
            }
        }
        catch (Exception ex)
        {
            if (ex is BackgroundTransferException && ((BackgroundTransferException)ex).Code == BackgroundTransferExceptionCode.ReportedMissing)
            {
                // Ignore missing image so to permit auto-repair
                LogHelper.LogException(this.Logger, "Thumbnail image will not be uploaded since reported missing", ex);
            }
            else
            {
                throw;
            }
        }
    }

    public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
    {
        IDeviceTrackProperty deviceTrackProperty = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);

        // Unlike the other nodes, a device track thumbnail must also pass IsPathLocal before a job
        // is created.
        if (!String.IsNullOrEmpty(deviceTrackProperty.Thumbnail) && String.IsNullOrEmpty(deviceTrackProperty.ThumbnailRemote) && IsPathLocal(deviceTrackProperty.Thumbnail) && !IsJobScheduledFor(deviceTrackProperty.Thumbnail))
        {
            var job = this.CreateJobFor(dtp.Thumbnail);
            job.Description = deviceTrackProperty.Thumbnail;
        }
    }

    public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
    {
    }
    #endregion
}
