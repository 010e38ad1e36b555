using System;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

using ReporterLib = Renmevik.Component.ReporterLib;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// After LocalMediaDownloadVisitor's jobs ran, points each element's local path at the file
    /// downloaded from its remote address; paths with no completed download stay as they are.
    /// </summary>
    public class LocalMediaDownloadRemapVisitor : DownloadRemapVisitorBase
    {
        public LocalMediaDownloadRemapVisitor(IBackgroundDownloadManager downloadManager, IMediaManager mediaManager, Guid sessionId)
            : base(downloadManager, mediaManager, sessionId)
        { }

        public override void VisitAudioComment(AudioComment comment)
        {
            var o = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);
            Uri local;
            if (Remap(o.AudioURLRemote, out local))
                o.AudioURL = local;
        }

        public override void VisitDocument(Document document)
        {
            var o = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);
            string local;
            if (Remap(o.ThumbnailRemote, out local))
                o.Thumbnail = local;
            MediaRootDir = document.MediaRootDir;
        }

        public override void VisitDrawing(Drawing drawing)
        {
            var o = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);
            Uri local;
            if (Remap(o.ImageUriRemote, out local))
                o.ImageUri = local;
        }

        public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            var o = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
            string local;
            if (Remap(o.DownloadURLRemote, out local))
                fileDescItem.DownloadURL = local;
        }

        public override void VisitMedia(Media media)
        {
            var o = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
            string local;
            if (Remap(o.ThumbnailRemote, out local))
                o.Thumbnail = local;
            if (Remap(o.LocalURLRemote, out local))
                o.LocalURL = local;
            if (Remap(o.PreviewPDURLRemote, out local))
            {
                ReporterLib.LogHelper.LogInfo(Logger, string.Format("LocalMediaDownloadRemapVisitor: PreviewPDURL {0} --> {1}", o.PreviewPDURLRemote, local));
                o.PreviewPDURL = local;
            }
        }

        public override void VisitScene(Scene scene)
        {
        }

        public override void VisitSegment(Segment segment)
        {
            var o = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);
            string local;
            if (Remap(o.ThumbnailRemote, out local))
                o.Thumbnail = local;
        }

        public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            var o = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);
            string local;
            if (Remap(o.ThumbnailRemote, out local))
                o.Thumbnail = local;
        }

        public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
        }
    }
}
