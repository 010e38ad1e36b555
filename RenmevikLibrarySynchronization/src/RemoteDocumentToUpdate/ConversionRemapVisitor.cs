using System;
using System.Linq;

using Renmevik.Publishing.MediaConversionService;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Library.Synchronization.RemoteDocumentToUpdate
{
    /// <summary>
    /// Visits an object after conversion and replaces the local path of converted resources with mapped ones
    /// (i.e.: written in .usb media storage)
    /// </summary>
    public class ConversionRemapVisitor : ConversionRemapVisitorBase
    {
        /// <summary>
        /// Initializes a new instance of the ConversionRemapVisitor.
        /// </summary>
        /// <param name="conversionManager">An instance of the conversion manager class.</param>
        /// <param name="mediaManager">An instance of the media manager class.</param>
        /// <param name="sessionId">The session Id.</param>
        public ConversionRemapVisitor(IMediaConversionManager conversionManager, IMediaManager mediaManager, Guid sessionId)
              : base (conversionManager, mediaManager, sessionId)
        {
            // The default maps local paths to local paths; callers switch either property for
            // remote fields.
            SourcePath = PathType.LocalPath;
            PathToMap = PathType.LocalPath;
        }

        /// <summary>
        /// Type of path to map from.
        /// </summary>
        public enum PathType
        {
            LocalPath,
            RemotePath
        }


        /// <summary>
        /// Gets or sets what type of path to map from: local or remote path?
        /// </summary>
        public PathType SourcePath
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets what type of path to map to: local or remote path?
        /// </summary>
        public PathType PathToMap
        {
            get; set;
        }



        #region Visitable Members

        public override void VisitAudioComment(Renmevik.Library.Base.AudioComment comment)
        {
            // Get the path to map from, depending on user settings
            Uri sourcePath;

            if (SourcePath == PathType.LocalPath)
            {
                sourcePath = comment.AudioURL;                                
            }
            else
            {
                // Remote fields exist only on the interface, so an object not implementing it
                // throws here.
                var asIAudioComment = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);
                sourcePath = asIAudioComment.AudioURLRemote;                
            }

            Uri newPath;

            // The target field is changed only when RemapPath finds a mapping; otherwise it keeps
            // its value.
            if (RemapPath(sourcePath, out newPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping audio local path --> '{0}'", newPath.OriginalString));
                    comment.AudioURL = newPath;                   
                }
                else
                {
                    // This will throw an exception if comment does not implement IAudioComment
                    var asIAudioComment = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping audio remote path --> '{0}'", newPath.OriginalString));
                    asIAudioComment.AudioURLRemote = newPath;                   
                }
            }
        }

        public override void VisitDocument(Document document)
        {
            // Get the thumbnail path to map from, depending on user settings
            string sourcePath;

            if (SourcePath == PathType.LocalPath)
            {
                sourcePath = document.Thumbnail;                
            }
            else
            {
                var asIDocument = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);
                sourcePath = asIDocument.ThumbnailRemote;                
            }

            string newPath;

            if (RemapPath(sourcePath, out newPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping document thumbnail local path --> '{0}'", newPath));
                    document.Thumbnail = newPath;
                }
                else
                {
                    // This will throw an exception if document does not implement IDocument
                    var asIDocument = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping document thumbnail remote path --> '{0}'", newPath));
                    asIDocument.ThumbnailRemote = newPath;
                }
            }

            // When local path is being mapped, short-circuit the path and update the local overall size
            if (PathToMap == PathType.LocalPath)
            {
                long differential = MediaSizeDifferential();

                // The differential is added; a negative value lowers the size, for example 5000000
                // plus -1200000 gives 3800000.
                document.OveralMediaSizeInBytes += differential;

                LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Reducing document media size by {0} bytes", differential));
            }
        }

        public override void VisitDrawing(Drawing drawing)
        {
            // Get the image uri to map from, depending on user settings
            Uri sourcePath;

            if (SourcePath == PathType.LocalPath)
            {
                sourcePath = drawing.ImageUri;                
            }
            else
            {
                var asIDrawing = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);
                sourcePath = asIDrawing.ImageUriRemote;                
            }

            Uri newPath;

            if (RemapPath(sourcePath, out newPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping drawing local path --> '{0}'", newPath.OriginalString));
                    drawing.ImageUri = newPath;                   
                }
                else
                {
                    // This will throw an exception if drawing does not implement IDrawing
                    var asIDrawing = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping drawing remote path --> '{0}'", newPath.OriginalString));
                    asIDrawing.ImageUriRemote = newPath;                   
                }
            }
        }

        public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            // Get the path to map from, depending on user settings
            string sourcePath;

            if (SourcePath == PathType.LocalPath)
            {
                sourcePath = fileDescItem.DownloadURL;                
            }
            else
            {
                var asIFileDescItem = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
                sourcePath = asIFileDescItem.DownloadURLRemote;                
            }

            string newPath;

            if (RemapPath(sourcePath, out newPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping file attachment local path --> '{0}'", newPath));
                    fileDescItem.DownloadURL = newPath;
                }
                else
                {
                    // This will throw an exception if fileDescItem does not implement IAttachedFile
                    var asIFileDescItem = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping file attachment remote path --> '{0}'", newPath));
                    asIFileDescItem.DownloadURLRemote = newPath;
                }
            }
        }

        public override void VisitMedia(Media media)
        {
            // Get the thumbnail path to map from, depending on user settings
            string sourcePath;

            if (SourcePath == PathType.LocalPath)
            {
                sourcePath = media.Thumbnail;                                
            }
            else
            {
                var asIMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                sourcePath = asIMedia.ThumbnailRemote;                                
            }

            string newPath;

            if (RemapPath(sourcePath, out newPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping media thumbnail local path --> '{0}'", newPath));
                    media.Thumbnail = newPath;                   
                }
                else
                {
                    // This will throw an exception if media does not implement IMedia
                    var asIMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping media thumbnail remote path --> '{0}'", newPath));
                    asIMedia.ThumbnailRemote = newPath;                   
                }
            }

            // Get the local url to map from, depending on user settings
            if (SourcePath == PathType.LocalPath)
            {
                sourcePath = media.LocalURL;                
            }
            else
            {
                var asIMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                sourcePath = asIMedia.LocalURLRemote;                
            }

            MediaProperties resultingMediaProperties = null;

            // newPath is passed by ref and still holds the thumbnail result; it is used below only
            // when this call returns true.
            if (RemapPathAndProperties(sourcePath, ref newPath, ref resultingMediaProperties))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping media local url local path --> '{0}'", newPath));
                    media.LocalURL = newPath;

                    // The properties are deep-copied so the media does not share a MediaProperties
                    // instance with the conversion result.
                    if (resultingMediaProperties != null && media.VideoProperties != resultingMediaProperties)
                    {
                        // Make a deep copy, otherwise there are common references
                        MediaProperties deepCopy = new MediaProperties();
                        resultingMediaProperties.DeepCopyTo(deepCopy);

                        media.VideoProperties = deepCopy;
                    }
                }
                else
                {
                    // This will throw an exception if media does not implement IMedia
                    var asIMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping media local url remote path --> '{0}'", newPath));
                    asIMedia.LocalURLRemote = newPath;                                        
                }
            }

            // Get the preview pd url to map from, depending on user settings
            if (SourcePath == PathType.LocalPath)
            {
                sourcePath = media.PreviewPDURL;                
            }
            else
            {
                var asIMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                sourcePath = asIMedia.PreviewPDURLRemote;                
            }

            // Reset so properties from the local url mapping are not reapplied for the preview.
            resultingMediaProperties = null;

            if (RemapPathAndProperties(sourcePath, ref newPath, ref resultingMediaProperties))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping media previewpd  local path --> '{0}'", newPath));
                    media.PreviewPDURL = newPath;
                    
                    if (resultingMediaProperties != null && media.VideoProperties != resultingMediaProperties)
                    {
                        // Assigned without a copy, unlike the local url case, so this media shares
                        // the instance with the conversion result.
                        media.VideoProperties = resultingMediaProperties;
                    }
                }
                else
                {
                    // This will throw an exception if media does not implement IMedia
                    var asIMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping media previewpd  remote path --> '{0}'", newPath));
                    asIMedia.PreviewPDURLRemote = newPath;                   
                }
            }

            // Handle an edge case: when previewpdurl to map is empty (possible for web media) but localurlremote has a valid value
            // then fillup data to keep track of the media as updated.
            if (PathToMap == PathType.LocalPath)
            {
                if (string.IsNullOrEmpty(media.PreviewPDURL))
                {
                    media.PreviewPDURL = media.LocalURL;
                }
            }
            else
            {
                // This will throw an exception if media does not implement IMedia
                var asIMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);

                // Assign remote url anyway in this case
                if (string.IsNullOrEmpty(asIMedia.PreviewPDURLRemote))
                {
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping media previewpd remote path --> '{0}'", asIMedia.LocalURLRemote));
                    asIMedia.PreviewPDURLRemote = asIMedia.LocalURLRemote;
                }
            }
        }

        public override void VisitScene(Scene scene)
        {
            // Nothing to do on a scene.
        }

        public override void VisitSegment(Segment segment)
        {
            // Get the thumbnail path to map from, depending on user settings
            string sourcePath;

            if (SourcePath == PathType.LocalPath)
            {
                sourcePath = segment.Thumbnail;                
            }
            else
            {
                var asISegment = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);
                sourcePath = asISegment.ThumbnailRemote;                
            }

            string newPath;

            if (RemapPath(sourcePath, out newPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping segment thumbnail local path --> '{0}'", newPath));
                    segment.Thumbnail = newPath;                    
                }
                else
                {
                    // This will throw an exception if segment does not implement ISegment
                    var asISegment = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping segment thumbnail remote path --> '{0}'", newPath));
                    asISegment.ThumbnailRemote = newPath;                   
                }
            }
        }

        public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            // Get the thumbnail path to map from, depending on user settings
            string sourcePath;

            if (SourcePath == PathType.LocalPath)
            {
                sourcePath = dtp.Thumbnail;                                
            }
            else
            {
                var asIDeviceTrackProperty = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);
                sourcePath = asIDeviceTrackProperty.ThumbnailRemote;                
            }

            string newPath;

            if (RemapPath(sourcePath, out newPath))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping DeviceTrackProperty thumbnail local path --> '{0}'", newPath));
                    dtp.Thumbnail = newPath;                    
                }
                else
                {
                    // This will throw an exception if dtp does not implement IDeviceTrackProperty
                    var asIDeviceTrackProperty = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);
                    LogHelper.LogInfo(Logger, string.Format("ConversionRemapVisitor: Mapping DeviceTrackProperty thumbnail remote path --> '{0}'", newPath));
                    asIDeviceTrackProperty.ThumbnailRemote = newPath;                   
                }
            }
        }

        public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
            // Nothing to do on a graphic data overlay.
        }

        #endregion
    }
}
