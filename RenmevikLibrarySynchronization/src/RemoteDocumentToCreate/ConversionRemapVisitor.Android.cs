/*
 * Rewrites media paths on a document tree after media conversion, with one Visit method per item
 * kind. Each method reads a path from either the local field (such as Thumbnail) or its remote
 * counterpart (such as ThumbnailRemote), chosen by SourcePath, passes it to the base class's
 * RemapPath or RemapPathAndProperties, and when a mapping is returned writes it to the local or
 * remote field chosen by PathToMap, logging each change. Remote fields are reached through the
 * interfaces returned by Guard.ArgumentNullOrWrongType. Both properties must be set before a
 * document calls Accept with the visitor; scenes and graphic data overlays are left unchanged.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaConversionService;

namespace Renmevik.Library.Synchronization.RemoteDocumentToCreate
{
    internal class ConversionRemapVisitor : ConversionRemapVisitorBase
    {
        /// <summary>
        /// Both selectors start at LocalPath, so a visitor left unconfigured reads and writes local
        /// fields only.
        /// </summary>
        public ConversionRemapVisitor(IMediaConversionManager conversionManager, IMediaManager mediaManager,
                                      Guid sessionId)
            : base(conversionManager, mediaManager, sessionId)
        {
            SourcePath = PathType.LocalPath;
            PathToMap = PathType.LocalPath;
        }

        /// <summary>
        /// Decides which field every Visit method reads the original path from.
        /// </summary>
        public PathType SourcePath { get; set; }

        /// <summary>
        /// Decides which field receives a mapped path; for documents it also decides whether the
        /// media size is adjusted.
        /// </summary>
        public PathType PathToMap { get; set; }

        /// <summary>
        /// Maps the audio address: AudioURL on the local side, AudioURLRemote through IAudioComment
        /// on the remote side.
        /// </summary>
        public override void VisitAudioComment(AudioComment comment)
        {
            Uri originalPath;
            if (SourcePath == PathType.LocalPath)
                originalPath = comment.AudioURL;
            else
            {
                var attachedMediaFile = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);
                originalPath = attachedMediaFile.AudioURLRemote;
            }

            Uri mappedPath;
            // Nothing is written unless RemapPath returns true, so a path with no mapping keeps
            // its current value.
            if (RemapPath(originalPath, out mappedPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping audio local path --> '{0}'",
                                                    mappedPath.OriginalString), 0);
                    comment.AudioURL = mappedPath;                    
                }
                else
                {
                    // The remote field is declared on IAudioComment rather than AudioComment, so
                    // the comment is obtained as that interface before writing.
                    var attachedMediaFile = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping audio remote path --> '{0}'",
                                                    mappedPath.OriginalString), 0);
                    attachedMediaFile.AudioURLRemote = mappedPath;
                }
            }
        }

        /// <summary>
        /// Maps the document thumbnail and, only when writing local paths, also changes the
        /// document's overall media size.
        /// </summary>
        public override void VisitDocument(Document document)
        {
            string originalThumbnailPath;
            if (SourcePath == PathType.LocalPath)
                originalThumbnailPath = document.Thumbnail;
            else
            {
                var doc = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);
                originalThumbnailPath = doc.ThumbnailRemote;
            }

            string mappedThumbnailPath;
            if (RemapPath(originalThumbnailPath, out mappedThumbnailPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping document thumbnail local path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    document.Thumbnail = mappedThumbnailPath;                    
                }
                else
                {
                    var doc = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping document thumbnail remote path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    doc.ThumbnailRemote = mappedThumbnailPath;
                }
            }

            // adjust document media size
            if (PathToMap == PathType.LocalPath)
            {
                // The value from MediaSizeDifferential is added exactly as returned, and this
                // happens whether or not a thumbnail was mapped; for example a differential of
                // -1500 on a size of 10000 leaves 8500.
                var mediaSizeDifferential = MediaSizeDifferential();
                document.OveralMediaSizeInBytes += mediaSizeDifferential;
                LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Reducing document media size by {0} bytes", mediaSizeDifferential), 0);
            }
        }

        /// <summary>
        /// Same pattern for drawings, using the Uri fields ImageUri and ImageUriRemote, the latter
        /// through IDrawing.
        /// </summary>
        public override void VisitDrawing(Drawing drawing)
        {
            Uri originalPath;
            if (SourcePath == PathType.LocalPath)
                originalPath = drawing.ImageUri;
            else
            {
                var attachedMediaFile = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);
                originalPath = attachedMediaFile.ImageUriRemote;
            }

            Uri mappedPath;
            if (RemapPath(originalPath, out mappedPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping drawing local path --> '{0}'",
                                                    mappedPath.OriginalString), 0);
                    drawing.ImageUri = mappedPath;                    
                }
                else
                {
                    var attachedMediaFile = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping drawing remote path --> '{0}'",
                                                    mappedPath.OriginalString), 0);
                    attachedMediaFile.ImageUriRemote = mappedPath;
                }
            }
        }

        /// <summary>
        /// Same pattern for file attachments, using the string fields DownloadURL and
        /// DownloadURLRemote, the latter through IAttachedFile.
        /// </summary>
        public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            string originalPath;
            if (SourcePath == PathType.LocalPath)
                originalPath = fileDescItem.DownloadURL;
            else
            {
                var attachedPack = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
                originalPath = attachedPack.DownloadURLRemote;
            }

            string mappedFilePath;
            if (RemapPath(originalPath, out mappedFilePath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping file attachment local path --> '{0}'",
                                                    mappedFilePath), 0);
                    fileDescItem.DownloadURL = mappedFilePath;                    
                }
                else
                {
                    var attachedPack = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping file attachment remote path --> '{0}'",
                                                    mappedFilePath), 0);
                    attachedPack.DownloadURLRemote = mappedFilePath;
                }
            }
        }

        /// <summary>
        /// Maps three paths of a media item in order (thumbnail, LocalURL, PreviewPDURL), then
        /// fills an empty preview path from the local URL. originalPath is reused for each source,
        /// and mappedThumbnailPath receives every mapped value, not only the thumbnail.
        /// </summary>
        public override void VisitMedia(Media media)
        {
            string originalPath = null;

            // thumbnail path
            if (SourcePath == PathType.LocalPath)
                originalPath = media.Thumbnail;
            else
            {
                var attachedMediaFile = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                originalPath = attachedMediaFile.ThumbnailRemote;
            }

            string mappedThumbnailPath;
            if (RemapPath(originalPath, out mappedThumbnailPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping media thumbnail local path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    media.Thumbnail = mappedThumbnailPath;                    
                }
                else
                {
                    var attachedMediaFile = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping media thumbnail remote path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    attachedMediaFile.ThumbnailRemote = mappedThumbnailPath;
                }
            }
            
            // local sources path
            if (SourcePath == PathType.LocalPath)
                originalPath = media.LocalURL;
            else
            {
                var attachedMediaFile = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                originalPath = attachedMediaFile.LocalURLRemote;
            }

            // RemapPathAndProperties takes the path by ref, which compiles because the earlier out
            // call has already assigned mappedThumbnailPath; mappedProperties starts as null and
            // is used only if the call leaves it non-null.
            MediaProperties mappedProperties = null;
            if (RemapPathAndProperties(originalPath, ref mappedThumbnailPath, ref mappedProperties))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping media local url local path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    media.LocalURL = mappedThumbnailPath;
                    // The mapped properties are deep-copied into a new MediaProperties, so the
                    // media gets its own instance instead of sharing the returned one.
                    if (mappedProperties != null && media.VideoProperties != mappedProperties)
                    {
                        var temp = new MediaProperties();
                        mappedProperties.DeepCopyTo(temp);
                        media.VideoProperties = temp;
                    }                    
                }
                else
                {
                    var attachedMediaFile = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping media local url remote path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    // On the remote side only the path is written; any mapped properties are not
                    // applied.
                    attachedMediaFile.LocalURLRemote = mappedThumbnailPath;
                }
            }

            // preview pd path
            if (SourcePath == PathType.LocalPath)
                originalPath = media.PreviewPDURL;
            else
            {
                var attachedMediaFile = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                originalPath = attachedMediaFile.PreviewPDURLRemote;
            }

            // Reset so that properties returned for LocalURL are not applied a second time to the
            // preview path.
            mappedProperties = null;
            if (RemapPathAndProperties(originalPath, ref mappedThumbnailPath, ref mappedProperties))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping media previewpd  local path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    media.PreviewPDURL = mappedThumbnailPath;
                    if (mappedProperties != null && media.VideoProperties != mappedProperties)
                    {
                        // Here the returned instance is assigned directly, without the deep copy
                        // made for LocalURL.
                        media.VideoProperties = mappedProperties;
                    }
                }
                else
                {
                    var attachedMediaFile = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping media previewpd  remote path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    attachedMediaFile.PreviewPDURLRemote = mappedThumbnailPath;
                }
            }

            // On whichever side is being written, an empty preview path falls back to that side's
            // local URL; for example PreviewPDURL empty and LocalURL a.mp4 leaves PreviewPDURL
            // a.mp4.
            if (PathToMap == PathType.LocalPath)
            {
                if (string.IsNullOrEmpty(media.PreviewPDURL))
                    media.PreviewPDURL = media.LocalURL;
            }
            else
            {
                var attachedMediaFile = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                if (string.IsNullOrEmpty(attachedMediaFile.PreviewPDURLRemote))
                {
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping media previewpd remote path --> '{0}'",
                                                    attachedMediaFile.LocalURLRemote), 0);
                    attachedMediaFile.PreviewPDURLRemote = attachedMediaFile.LocalURLRemote;
                }
            }
        }

        public override void VisitScene(Scene scene)
        {
            //nothing to do for now
        }

        /// <summary>
        /// Segment thumbnails follow the same read, map and write pattern, with the remote field
        /// reached through ISegment.
        /// </summary>
        public override void VisitSegment(Segment segment)
        {
            string originalPath;

            // the cloud thumbnail has already been converted as part of media generation
            // so we just map it

            if (SourcePath == PathType.LocalPath)
                originalPath = segment.Thumbnail;
            else
            {
                var attachedMediaFile = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);
                originalPath = attachedMediaFile.ThumbnailRemote;
            }

            string mappedThumbnailPath;
            if (RemapPath(originalPath, out mappedThumbnailPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping segment thumbnail local path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    segment.Thumbnail = mappedThumbnailPath;                    
                }
                else
                {
                    var attachedMediaFile = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping segment thumbnail remote path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    attachedMediaFile.ThumbnailRemote = mappedThumbnailPath;
                }
            }

        }

        /// <summary>
        /// Device track property thumbnails follow the same pattern, with the remote field reached
        /// through IDeviceTrackProperty.
        /// </summary>
        public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            string originalPath;

            // the cloud thumbnail has already been converted as part of media generation
            // so we just map it

            if (SourcePath == PathType.LocalPath)
                originalPath = dtp.Thumbnail;
            else
            {
                var attachedMediaFile = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);
                originalPath = attachedMediaFile.ThumbnailRemote;
            }

            string mappedThumbnailPath;
            if (RemapPath(originalPath, out mappedThumbnailPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping DeviceTrackProperty thumbnail local path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    dtp.Thumbnail = mappedThumbnailPath;
                }
                else
                {
                    var attachedMediaFile = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);
                    LogHelper.LogInfo(Logger,
                                      string.Format("ConversionRemapVisitor: Mapping DeviceTrackProperty thumbnail remote path --> '{0}'",
                                                    mappedThumbnailPath), 0);
                    attachedMediaFile.ThumbnailRemote = mappedThumbnailPath;
                }
            }
        }

        public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
            //nothing to do for now
        }

        /// <summary>
        /// The two sides a path can be read from or written to, used by both SourcePath and
        /// PathToMap.
        /// </summary>
        public enum PathType { LocalPath, RemotePath };
    }
}
