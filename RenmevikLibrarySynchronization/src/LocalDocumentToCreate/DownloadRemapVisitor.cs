/*
 * Runs after the media downloads and replaces each node's remote media references with the local
 * files that the base class's Remap reports for them. Each Visit method checks the node with Guard
 * and tries Remap on each remote property. Only when Remap returns true does it log the change and
 * assign the local value, so unmatched references leave the local property as it was. Audio
 * comments and drawings use Uri values; the other node types use strings. Scene and
 * GraphicDataOverlay nodes have nothing to remap.
 */
using System;

using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Controls;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;
using Renmevik.Common;

namespace Renmevik.Library.Synchronization.LocalDocumentToCreate
{
    /// <summary>
    /// This visitor is reponsible for the remapping of all the media paths
    /// to their local equivalent after that they have all been downloaded via media jobs.
    /// </summary>
    public class DownloadRemapVisitor : DownloadRemapVisitorBase
    {
        /// <summary>
        /// sessionId must be the one the download jobs were created under, since Remap resolves
        /// remote references against that session.
        /// </summary>
        public DownloadRemapVisitor(IBackgroundDownloadManager downloadManager,
                                    IMediaManager mediaManager,
                                    Guid sessionId)
            : base(downloadManager, mediaManager, sessionId)
        {
        }

        public override void VisitAudioComment(AudioComment comment)
        {
            IAudioComment audioComment = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);
            Uri localFile;
            // localFile is read only inside the branch, where Remap returned true and has set it.
            if (Remap(audioComment.AudioURLRemote, out localFile))
            {
                // OriginalString logs the URIs as they were given, not in normalized form.
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Audio comment {0} --> {1}", audioComment.AudioURLRemote.OriginalString, localFile.OriginalString));
                audioComment.AudioURL = localFile;
            }
        }

        public override void VisitDocument(Document document)
        {
            IDocument doc = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);
            string localFile;
            // The document's own thumbnail is stored as a string, so the string form of Remap is
            // used here.
            if (Remap(doc.ThumbnailRemote, out localFile))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Document thumbnail {0} --> {1}", doc.ThumbnailRemote, localFile));
                doc.Thumbnail = localFile;
            }
        }

        public override void VisitDrawing(Drawing drawing)
        {
            IDrawing drawingIf = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);
            Uri localFile;
            if (Remap(drawingIf.ImageUriRemote, out localFile))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Drawing {0} --> {1}", drawingIf.ImageUriRemote.OriginalString, localFile.OriginalString));
                drawingIf.ImageUri = localFile;
            }
        }

        public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            IAttachedFile fileDescIf = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
            string file;
            if (Remap(fileDescIf.DownloadURLRemote, out file))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping File Description Item {0} --> {1}", fileDescIf.DownloadURLRemote, file));
                // The local URL is assigned on the concrete FileDescriptionItem, while the remote
                // value is read through the interface.
                fileDescItem.DownloadURL = file;
            }
        }

        public override void VisitMedia(Media media)
        {
            IMedia mediaIf = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
            string file;
            // The thumbnail, LocalURL and PreviewPDURL are remapped independently, so any subset
            // may change. Reusing one variable is sound because each Remap call sets it before it
            // is read.
            if (Remap(mediaIf.ThumbnailRemote, out file))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Media thumbnail {0} --> {1}", mediaIf.ThumbnailRemote, file));
                mediaIf.Thumbnail = file;
            }
            if (Remap(mediaIf.LocalURLRemote, out file))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Media LocalURL {0} --> {1}", mediaIf.LocalURLRemote, file));
                mediaIf.LocalURL = file;
            }
            if (Remap(mediaIf.PreviewPDURLRemote, out file))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Media PreviewPDURL {0} --> {1}", mediaIf.PreviewPDURLRemote, file));
                mediaIf.PreviewPDURL = file;
            }
        }

        /// <summary>
        /// A Scene node holds no media reference for this visitor.
        /// </summary>
        public override void VisitScene(Scene scene)
        {
            // nothing to do
        }

        public override void VisitSegment(Segment segment)
        {
            ISegment segmentIf = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);
            string file;
            if (Remap(segmentIf.ThumbnailRemote, out file))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping Scene Thumbnail {0} --> {1}", segmentIf.ThumbnailRemote, file));
                segmentIf.Thumbnail = file;
            }
        }

        public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            IDeviceTrackProperty deviceTrackPropertyIf = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);
            string file;
            if (Remap(deviceTrackPropertyIf.ThumbnailRemote, out file))
            {
                LogHelper.LogInfo(Logger, String.Format("DownloadRemapVisitor: Remapping DeviceTrackProperty Thumbnail {0} --> {1}", deviceTrackPropertyIf.ThumbnailRemote, file));
                deviceTrackPropertyIf.Thumbnail = file;
            }
        }

        /// <summary>
        /// Overlays are left untouched by the remap.
        /// </summary>
        public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
        }
    }
}
