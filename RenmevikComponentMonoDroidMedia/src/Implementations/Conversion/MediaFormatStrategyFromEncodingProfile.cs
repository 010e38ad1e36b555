namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using Android.Media;
    using Renmevik.Component.Media;

    /// <summary>
    /// H.264 video and AAC audio as the profile asks. The video takes the profile's size (the
    /// input's when the profile gives none), turned to the input's orientation (a portrait input
    /// gets a portrait output), the given frame rate, the profile's bit rate (kbps scaled by
    /// 1024) and a key frame every KeyFrameInterval frames (at least every second).
    /// </summary>
    public class MediaFormatStrategyFromEncodingProfile : IVideoMediaFormatStrategy, IAudioMediaFormatStrategy
    {
        private IVideoAudioEncodingProfile m_profile;
        private float m_frameRate;
        private AudioMediaFormatStrategyFromEncodingProfile m_audioStrategy;

        public MediaFormatStrategyFromEncodingProfile(IVideoAudioEncodingProfile profile, float frameRate)
        {
            m_profile = profile;
            m_frameRate = frameRate;
            m_audioStrategy = new AudioMediaFormatStrategyFromEncodingProfile(profile);
        }

        public MediaFormat CreateVideoOutputFormat(MediaFormat inputFormat)
        {
            int inputWidth = inputFormat.GetInteger(MediaFormat.KeyWidth);
            int inputHeight = inputFormat.GetInteger(MediaFormat.KeyHeight);

            int width = (int)m_profile.VideoSize.Width;
            int height = (int)m_profile.VideoSize.Height;
            if (width <= 0 || height <= 0)
            {
                width = inputWidth;
                height = inputHeight;
            }
            if ((inputHeight > inputWidth) != (height > width))
            {
                int swap = width;
                width = height;
                height = swap;
            }

            MediaFormat format = MediaFormat.CreateVideoFormat(MediaFormatExtraConstants.MIMETYPE_VIDEO_AVC, width, height);
            format.SetInteger(MediaFormat.KeyColorFormat, (int)MediaCodecCapabilities.Formatsurface);
            format.SetInteger(MediaFormat.KeyBitRate, m_profile.VideoKbps * 1024);
            format.SetInteger(MediaFormat.KeyFrameRate, (int)System.Math.Round(m_frameRate));

            double iFrameIntervalSecs = m_frameRate > 0 ? m_profile.KeyFrameInterval / m_frameRate : 1;
            format.SetInteger(MediaFormat.KeyIFrameInterval, System.Math.Max(1, (int)System.Math.Round(iFrameIntervalSecs)));
            return format;
        }

        public MediaFormat CreateAudioOutputFormat(MediaFormat inputFormat)
        {
            return m_audioStrategy.CreateAudioOutputFormat(inputFormat);
        }
    }
}
