namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using Android.Media;
    using Renmevik.Component.Media;

    /// <summary>
    /// AAC output as the profile asks: its sampling rate and channel count (the input's where the
    /// profile gives none) and its bit rate (kbps scaled by 1024, as the encoders do).
    /// </summary>
    public class AudioMediaFormatStrategyFromEncodingProfile : IAudioMediaFormatStrategy
    {
        private const int AacProfileLC = 2;

        private IAudioEncodingProfile m_profile;

        public AudioMediaFormatStrategyFromEncodingProfile(IAudioEncodingProfile profile)
        {
            m_profile = profile;
        }

        public MediaFormat CreateAudioOutputFormat(MediaFormat inputFormat)
        {
            int sampleRate = m_profile.AudioSamplingRate > 0 ? m_profile.AudioSamplingRate : inputFormat.GetInteger(MediaFormat.KeySampleRate);
            int channelCount = m_profile.AudioChannelCount > 0 ? m_profile.AudioChannelCount : inputFormat.GetInteger(MediaFormat.KeyChannelCount);

            MediaFormat format = MediaFormat.CreateAudioFormat(MediaFormatExtraConstants.MIMETYPE_AUDIO_AAC, sampleRate, channelCount);
            format.SetInteger(MediaFormat.KeyAacProfile, AacProfileLC);
            format.SetInteger(MediaFormat.KeyBitRate, m_profile.AudioKbps * 1024);
            return format;
        }
    }
}
