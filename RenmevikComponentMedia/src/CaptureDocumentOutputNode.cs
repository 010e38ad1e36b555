/*
 * Pairs an integer id with an encoding profile and reports the kind of output by testing which
 * profile interface the object implements. Both values are fixed at construction and exposed
 * read-only.
 */
namespace Renmevik.Component.Media
{
    public class CaptureDocumentOutputNode : ICaptureDocumentOutputNode
    {
        public CaptureDocumentOutputNode(int id, IEncodingProfile encodingProfile)
        {
            m_id = id;
            m_encodingProfile = encodingProfile;
        }
        public int Id
        {
            get { return m_id; }
        }

        public IEncodingProfile EncodingProfile
        {
            get { return m_encodingProfile; }
        }

        public CaptureDocumentOutputNodeType Type
        {
            get 
            {
                // The checks run in order and the first match wins, so a profile that implements
                // both the video-audio and the video interface is reported as VideoAudio. A null
                // profile, or one matching none of the four interfaces, yields None.
                if (m_encodingProfile is IVideoAudioEncodingProfile)
                {
                    return CaptureDocumentOutputNodeType.VideoAudio;
                }
                if (m_encodingProfile is IVideoEncodingProfile)
                {
                    return CaptureDocumentOutputNodeType.Video;
                }
                if (m_encodingProfile is IAudioEncodingProfile)
                {
                    return CaptureDocumentOutputNodeType.Audio;
                }
                if (m_encodingProfile is IDataEncodingProfile)
                {
                    return CaptureDocumentOutputNodeType.Data;
                }
                return CaptureDocumentOutputNodeType.None;
            }
        }

        private int m_id;
        private IEncodingProfile m_encodingProfile;
    }
}
