/*
 * Holds a snapshot of one video node's media settings, cue range, paths, orientation and frame
 * format, and decides which path a player should open. UpdateFrom copies from a node, either the
 * timing fields only or everything. GetPreviewSource resolves a requested preview source into a
 * concrete one by checking which paths are set, the cue length and the file extensions.
 * GetMediaPath turns that result into a MediaPathList for the descriptor's single media. The
 * static path tests are public helpers.
 */
using Renmevik.Common;
using Renmevik.Model.Drawing;
using System;
using System.Text;

namespace Renmevik.Component.Media
{
    public class MediaDescriptor : IMediaDescriptor, IMediaDescriptorUpdate
    {
        /// <summary>
        /// Both values are reference-time values converted from seconds: zero for the cue-out
        /// offset and a tenth of a second for the shortest scene. As public static fields rather
        /// than constants, they can be reassigned at run time.
        /// </summary>
        public static long CUE_OUT_OFFSET = TimeConversion.SecondsToReferenceTime(0);
        public static long MIN_SCENE_DURATION = TimeConversion.SecondsToReferenceTime(0.1);

        #region Members

        private string m_mediaId;
        private bool m_isMedialess;
        private string m_mediaPath;
        private string m_previewPath;
        private string m_pdPreviewPath;
        private long m_cueIn;
        private long m_cueOut;
        private long m_syncOffset;
        private long m_mediaDuration;
        private VideoOrientationEnum m_videoOrientation;
        private FrameRate m_frameRate;
        private int m_frameType;
        private double m_pixelAspectRatio;

        #endregion

        public MediaDescriptor()
        {
        }

        public MediaDescriptor(IVideoNode videoNode)
        {
            UpdateFrom(videoNode, true);
        }

        /// <summary>
        /// With all false, only the cue points, sync offset and duration are refreshed, leaving the
        /// id, paths and format untouched; with all true, everything is copied.
        /// </summary>
        public void UpdateFrom(IVideoNode videoNode, bool all)
        {
            CueIn = videoNode.CueIn;
            CueOut = videoNode.CueOut;
            SyncOffset = videoNode.CueIn;
            MediaDuration = videoNode.MediaDuration;

            if (!all)
                return;

            MediaId = videoNode.Id;
            IsMedialess = videoNode.IsMedialess;

            // A medialess node keeps no paths, so all three are cleared rather than copied from
            // the node.
            if (IsMedialess)
            {
                MediaPath = null;
                PreviewPath = null;
                PDPreviewPath = null;
            }
            else
            {
                MediaPath = videoNode.MediaPath;
                PreviewPath = videoNode.PreviewPath;
                PDPreviewPath = videoNode.PDPreviewPath;
            }

            VideoOrientation = Renmevik.Component.Media.VideoOrientation.Convert(videoNode.VideoOrientation);

            FrameRate = new FrameRate(videoNode.FrameRateNumerator, videoNode.FrameRateDenominator);
            FrameType = videoNode.FrameType;
            PixelAspectRatio = videoNode.PixelAspectRatio;
        }

        #region IMediaDescriptor Members

        public string MediaId
        {
            get { return m_mediaId; }
            set { m_mediaId = value; }
        }

        public string MediaPath
        {
            get { return m_mediaPath; }
            set { m_mediaPath = value; }
        }

        public string PreviewPath
        {
            get { return m_previewPath; }
            set { m_previewPath = value; }
        }

        public string PDPreviewPath
        {
            get { return m_pdPreviewPath; }
            set { m_pdPreviewPath = value; }
        }

        public bool IsMedialess
        {
            get { return m_isMedialess; }
            set { m_isMedialess = value; }
        }

        public long CueIn
        {
            get { return m_cueIn; }
            set { m_cueIn = value; }
        }

        public long CueOut
        {
            get { return m_cueOut; }
            set { m_cueOut = value; }
        }

        public long SyncOffset
        {
            get { return m_syncOffset; }
            set { m_syncOffset = value; }
        }
        public FrameRate FrameRate
        {
            get { return m_frameRate; }
            set { m_frameRate = value; }
        }

        public int FrameType
        {
            get { return m_frameType; }
            set { m_frameType = value; }
        }
        public double PixelAspectRatio
        {
            get { return m_pixelAspectRatio; }
            set { m_pixelAspectRatio = value; }
        }

        public long MediaDuration
        {
            get { return m_mediaDuration; }
            set
            {
                if (value != m_mediaDuration)
                {
                    m_mediaDuration = value;
                }
            }
        }

        public VideoOrientationEnum VideoOrientation
        {
            get { return m_videoOrientation; }
            set { m_videoOrientation = value; }
        }

        #endregion

        #region IMediaDescriptorProvider Members

        /// <summary>
        /// A descriptor holds a single media.
        /// </summary>
        public int MediaCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Compares the given id with the one media id by ordinal string equality. It returns 0 on
        /// a match and -1 otherwise; two null ids also match.
        /// </summary>
        public int GetMediaIndex(string mediaId)
        {
            if (mediaId == m_mediaId)
                return 0;
            return -1;
        }

        /// <summary>
        /// Resolves the request through GetPreviewSource first, then picks the path for the result.
        /// Streaming uses PreviewPath, ProgressiveDownload uses PDPreviewPath, and both HighQuality
        /// and Buffer use MediaPath. A resolved Null yields null, a medialess descriptor yields an
        /// empty list, and any other result throws.
        /// </summary>
        public MediaPathList GetMediaPath(PreviewSource previewSource2)
        {
            if (IsMedialess)
                return new MediaPathList(0);

            PreviewSource previewSource = GetPreviewSource(previewSource2);

            if (previewSource == PreviewSource.Streaming)
                return new MediaPathList(MediaId, PreviewPath);
            else
            if (previewSource == PreviewSource.ProgressiveDownload)
                return new MediaPathList(MediaId, PDPreviewPath);
            else
            if (previewSource == PreviewSource.HighQuality)
                return new MediaPathList(MediaId, MediaPath);
            else
            if (previewSource == PreviewSource.Buffer)
                return new MediaPathList(MediaId, MediaPath);
            else
            if (previewSource == PreviewSource.Null)
                return null;

            throw new MediaComponentException("GetMediaPath: unexpected previewSource ");

        }

        /// <summary>
        /// Maps a requested source to what this descriptor can actually serve, and a medialess
        /// descriptor always gets Medialess. Buffer needs a MediaPath with the buffer scheme, else
        /// it gives Null. ProgressiveDownloadOrHighQuality prefers PDPreviewPath, then MediaPath,
        /// and throws if neither is set. HighQualityOrProgressiveDownload prefers a non-WMV
        /// MediaPath, then PDPreviewPath, else Null. HighQuality without a MediaPath, and any
        /// unlisted request, fall back to the Streaming rules.
        /// </summary>
        public PreviewSource GetPreviewSource(PreviewSource previewSource)
        {
            if (IsMedialess)
                return PreviewSource.Medialess;

            if (previewSource == PreviewSource.Buffer)
            {
                if (IsValidPath(MediaPath)
                    && IsBuffer(MediaPath))
                {
                    return PreviewSource.Buffer;
                }
                return PreviewSource.Null;
            }
            else
            if (previewSource == PreviewSource.ProgressiveDownloadOrHighQuality)
            {
                if (IsValidPath(PDPreviewPath))
                {
                    return PreviewSource.ProgressiveDownload;
                }
                else
                if (IsValidPath(MediaPath))
                {
                    return PreviewSource.HighQuality;
                }

                throw new MediaComponentException("MediaDescriptor.GetPreviewSource(): MediaPath == null && PDPreviewPath == null");
            }
            else
            if (previewSource == PreviewSource.HighQualityOrProgressiveDownload)
            {
                if (IsValidPath(MediaPath) && !IsWMV(MediaPath))
                {
                    return PreviewSource.HighQuality;
                }
                else
                if (IsValidPath(PDPreviewPath))
                {
                    return PreviewSource.ProgressiveDownload;
                }
                return PreviewSource.Null;

            }
            else
            if (previewSource == PreviewSource.Streaming)
            {
                // Streaming is kept only when PreviewPath is set, the cue range lasts at least 60
                // seconds and the path does not end in .mp4. Example: a CueOut − CueIn of 45 s
                // gives ProgressiveDownload, while 90 s with a non-MP4 PreviewPath gives
                // Streaming.
                if (!IsValidPath(PreviewPath))
                    return PreviewSource.ProgressiveDownload;

                double value = TimeConversion.ReferenceTimeToSeconds(CueOut - CueIn);

                if (value < 60)
                {
                    return PreviewSource.ProgressiveDownload;
                }
                else if (IsMP4(PreviewPath))
                {
                    return PreviewSource.ProgressiveDownload;
                }

                return PreviewSource.Streaming;
            }
            else
            if (previewSource == PreviewSource.ProgressiveDownload)
            {
                // Without a PDPreviewPath this returns Streaming as a plain value, without running
                // the Streaming checks.
                if (!IsValidPath(PDPreviewPath))
                    return PreviewSource.Streaming;
                return PreviewSource.ProgressiveDownload;
            }
            else
            if (previewSource == PreviewSource.HighQuality)
            {
                // Unlike the ProgressiveDownload case, this fallback re-enters the method, so the
                // Streaming rules, including the 60-second test, decide the final source.
                if (!IsValidPath(MediaPath))
                    return GetPreviewSource(PreviewSource.Streaming);
                return PreviewSource.HighQuality;

            }


            return GetPreviewSource(PreviewSource.Streaming);
        }

        /// <summary>
        /// Only null or empty counts as invalid; whitespace or a path to a missing file passes.
        /// </summary>
        public static bool IsValidPath(string path)
        {
            return (!string.IsNullOrEmpty(path));
        }

        /// <summary>
        /// The extension tests lower-case the path first, so "Clip.MP4" matches. They need a
        /// non-null path, and their calls in GetPreviewSource test IsValidPath before calling them.
        /// </summary>
        private static bool IsMP4(string path)
        {
            return path.ToLower().EndsWith(".mp4");
        }


        public static bool IsWMV(string path)
        {
            return path.ToLower().EndsWith(".wmv");
        }

        /// <summary>
        /// Checks whether the lower-cased path begins with BufferScheme, which is rebuilt on each
        /// access as MediaSchemes.BufferScheme followed by "://".
        /// </summary>
        public static bool IsBuffer(string path)
        {
            return path.ToLower().StartsWith(BufferScheme);
        }

        public static string BufferScheme
        {
            get
            {
                return string.Format("{0}://", Model.Session.MediaSchemes.BufferScheme);
            }
        }
        #endregion

    }
}
