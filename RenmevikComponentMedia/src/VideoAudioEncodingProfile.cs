/*
 * Extends the audio profile with video settings held in plain fields behind pass-through
 * properties, so no setter validates or raises events. Unset fields fall back to a 16:9 aspect,
 * square pixels, H264 video and progressive frames. The frame-rate constructor chains to the
 * shorter one. That constructor passes the id, name, container, AAC format and audio bitrate to
 * the audio profile, with two zero arguments.
 */
using System.Windows;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A video profile with its audio: size, frame rate, bitrates and key frame interval.
    /// The values are stored as given.
    /// </summary>
    public class VideoAudioEncodingProfile : AudioEncodingProfile, IVideoAudioEncodingProfile
    {
        private Size m_videoSize;
        private Size m_videoAspect = new Size(16, 9);
        private double m_pixelAspectRatio = 1.0;
        /// <summary>
        /// Keeps the default FrameRate value unless the frame-rate constructor or the setter
        /// assigns it.
        /// </summary>
        private FrameRate m_frameRate;
        private int m_videoKbps;
        private int m_keyFrameInterval;
        private VideoFormatType m_videoFormatType = VideoFormatType.H264;
        private FrameTypeEnum m_frameType = FrameTypeEnum.Progressive;

        public VideoAudioEncodingProfile()
        {
        }

        /// <summary>
        /// Width and height become VideoSize directly; e.g. 1920, 1080 and videoKbps 8000 give a
        /// 1920 by 1080 size at 8000 kbps. The aspect stays the default 16:9 rather than being
        /// derived from the size.
        /// </summary>
        public VideoAudioEncodingProfile(string id, string name, MediaContainerType mediaContainerType, int width, int height, int videoKbps, int audioKbps, int keyFrameInterval) :
            base(id, name, mediaContainerType, AudioFormatType.AAC, audioKbps, 0, 0)
        {
            m_videoSize = new Size(width, height);
            m_videoKbps = videoKbps;
            m_keyFrameInterval = keyFrameInterval;
        }

        public VideoAudioEncodingProfile(string id, string name, MediaContainerType mediaContainerType, int width, int height, FrameRate frameRate, int videoKbps, int audioKbps, int keyFrameInterval) :
            this(id, name, mediaContainerType, width, height, videoKbps, audioKbps, keyFrameInterval)
        {
            m_frameRate = frameRate;
        }

        public Size VideoSize
        {
            get { return m_videoSize; }
            set { m_videoSize = value; }
        }

        public Size VideoAspect
        {
            get { return m_videoAspect; }
            set { m_videoAspect = value; }
        }

        public double PixelAspectRatio
        {
            get { return m_pixelAspectRatio; }
            set { m_pixelAspectRatio = value; }
        }

        public FrameRate FrameRate
        {
            get { return m_frameRate; }
            set { m_frameRate = value; }
        }

        public int VideoKbps
        {
            get { return m_videoKbps; }
            set { m_videoKbps = value; }
        }

        public int KeyFrameInterval
        {
            get { return m_keyFrameInterval; }
            set { m_keyFrameInterval = value; }
        }

        public VideoFormatType VideoFormatType
        {
            get { return m_videoFormatType; }
            set { m_videoFormatType = value; }
        }

        public FrameTypeEnum FrameType
        {
            get { return m_frameType; }
            set { m_frameType = value; }
        }
    }
}
