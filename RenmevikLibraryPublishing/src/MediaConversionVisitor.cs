using System;
using System.IO;
using Renmevik.Component.Media;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaConversionService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Queues a conversion job for each media file of a document that the channel wants in its
    /// own encoding: videos (ConvertVideos) with the video profile of EncodingProfiles, thumbnails
    /// and drawing images (ConvertThumbnails) with the image profiles. A job writes its file
    /// under DestinationFolder with the profile's extension. Relative paths are under the media
    /// manager's root, as the upload visitors take them.
    /// </summary>
    public class MediaConversionVisitor : ConversionVisitorBase
    {
        public MediaConversionVisitor(IMediaConversionManager conversionManager, IMediaManager mediaManager, Guid sessionId)
            : base(conversionManager, mediaManager, sessionId)
        {
        }

        #region Properties
        public EncodingProfiles EncodingProfiles { get; set; }
        public ThumbnailSettings ThumbnailSettings { get; set; }
        public bool ConvertThumbnails { get; set; }
        public bool ConvertVideos { get; set; }
        public string DestinationFolder { get; set; }
        #endregion

        #region ILocalVisitor Members
        public override void VisitAudioComment(AudioComment comment)
        {
        }

        public override void VisitDocument(Document document)
        {
            ConvertImage(document.Thumbnail, typeof(Document));
        }

        public override void VisitDrawing(Drawing drawing)
        {
            if (drawing.ImageUri != null)
                ConvertImage(drawing.ImageUri.IsAbsoluteUri ? drawing.ImageUri.LocalPath : drawing.ImageUri.OriginalString, typeof(Drawing));
        }

        public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
        }

        public override void VisitMedia(Media media)
        {
            ConvertImage(media.Thumbnail, typeof(Media));
            if (ConvertVideos && !string.IsNullOrEmpty(media.LocalURL) && !IsJobScheduledFor(media.LocalURL))
            {
                IEncodingProfile profile = GetEncodingProfileFor(typeof(Media), MediaType.Video);
                if (profile != null)
                    CreateJobFor(media.LocalURL, MediaType.Video).EncodingProfile = profile;
            }
        }

        public override void VisitScene(Scene scene)
        {
        }

        public override void VisitSegment(Segment segment)
        {
            ConvertImage(segment.Thumbnail, typeof(Segment));
        }

        public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            ConvertImage(dtp.Thumbnail, typeof(DeviceTrackProperty));
        }

        public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
        }
        #endregion

        #region Protected functions
        protected bool IsJobScheduledFor(string source)
        {
            return !string.IsNullOrEmpty(source) && FindJobBySource(GetFullLocalPath(source)) != null;
        }

        /// <summary>
        /// The profile a file of the element type is converted with: a video with the channel's
        /// video encoding, a drawing image no larger than its image size, other images at the
        /// thumbnail size; null when the settings for it are missing.
        /// </summary>
        protected IEncodingProfile GetEncodingProfileFor(Type elementType, MediaType mediaType)
        {
            if (mediaType == MediaType.Video)
            {
                if (EncodingProfiles == null)
                    return null;
                return new VideoAudioEncodingProfile("upload", "Upload", MediaContainerType.MP4, EncodingProfiles.VideoWidth, EncodingProfiles.VideoHeight,
                                                     EncodingProfiles.VideoKbps, EncodingProfiles.AudioKbps, 0);
            }
            if (elementType == typeof(Drawing))
                return EncodingProfiles == null ? null : new ImageEncodingProfile("image", "Image", 0, 0, EncodingProfiles.ImageMaxSize, false, 1.0);
            if (ThumbnailSettings == null)
                return null;
            return new ImageEncodingProfile("thumbnail", "Thumbnail", ThumbnailSettings.Width, ThumbnailSettings.Height, 0, false, ThumbnailSettings.Quality);
        }

        /// <summary>
        /// Queues the conversion of a file of the device into DestinationFolder.
        /// </summary>
        protected IMediaConversionJob CreateJobFor(string source, MediaType mediaType)
        {
            string fullPath = GetFullLocalPath(source);
            if (!File.Exists(fullPath))
                throw new FileNotFoundException("Media file to convert not found", fullPath);
            string extension = mediaType == MediaType.Video ? EncodingProfileBase.ExtensionMP4 : EncodingProfileBase.ExtensionJPG;
            string target = Path.Combine(DestinationFolder, Path.GetFileNameWithoutExtension(fullPath) + "_" + m_sessionId.ToString("N").Substring(0, 8) + extension);
            IMediaConversionJob job = m_conversionManager.CreateJobInSession(m_sessionId, mediaType);
            job.Assign(fullPath, target);
            LogHelper.LogInfo(Logger, string.Format("MediaConversionVisitor: converting '{0}' --> '{1}'", fullPath, target));
            return job;
        }
        #endregion

        #region Private functions
        private void ConvertImage(string source, Type elementType)
        {
            if (!ConvertThumbnails || string.IsNullOrEmpty(source) || IsJobScheduledFor(source))
                return;
            IEncodingProfile profile = GetEncodingProfileFor(elementType, MediaType.Image);
            if (profile != null)
                CreateJobFor(source, MediaType.Image).EncodingProfile = profile;
        }
        #endregion
    }
}
