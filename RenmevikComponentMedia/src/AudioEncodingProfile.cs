/*
 * Describes an audio encoding as a mutable settings object. The base class carries the id, name
 * and container type, and this type adds the audio codec, bit rate, sampling rate and channel
 * count. Each setting is a plain read/write property with no validation.
 */
namespace Renmevik.Component.Media
{
    public class AudioEncodingProfile : EncodingProfileBase, IAudioEncodingProfile
    {
        private int m_audioKbps;
        private int m_audioSamplingRate;
        private int m_audioChannelCount;
        private AudioFormatType m_audioFormatType;

        /// <summary>
        /// Leaves every numeric setting at 0 and the format at LinearPCM, the enum's zero value,
        /// until the properties are set.
        /// </summary>
        public AudioEncodingProfile()
        {
        }

        public AudioEncodingProfile(string id, string name, MediaContainerType mediaContainerType, AudioFormatType audioFormatType, int audioKbps, int audioSamplingRate, int audioChannelCount) :
            base(id, name, mediaContainerType)
        {
            m_audioFormatType = audioFormatType;
            m_audioKbps = audioKbps;
            m_audioSamplingRate = audioSamplingRate;
            m_audioChannelCount = audioChannelCount;
        }

        public int AudioSamplingRate
        {
            get { return m_audioSamplingRate; }
            set { m_audioSamplingRate = value; }
        }
        public int AudioKbps
        {
            get { return m_audioKbps; }
            set { m_audioKbps = value; }
        }
        public int AudioChannelCount
        {
            get { return m_audioChannelCount; }
            set { m_audioChannelCount = value; }
        }

        public AudioFormatType AudioFormatType
        {
            get { return m_audioFormatType; }
            set { m_audioFormatType = value; }
        }
    }
}
