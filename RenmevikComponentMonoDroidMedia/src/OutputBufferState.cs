using Android.Media;

namespace Renmevik.Component.MonoDroidMedia
{
    /// <summary>
    /// One decoded output buffer of a decoder, waiting to be rendered or read and released, with
    /// the offset of the bytes not yet consumed. Pooled by DecoderState, which resets it.
    /// </summary>
    class OutputBufferState
    {
        public int m_bufferIndex = -1;
        public MediaCodec.BufferInfo m_bufferInfo;
        public int m_offset;

        public void Init(int bufferIndex, MediaCodec.BufferInfo bufferInfo)
        {
            m_bufferIndex = bufferIndex;
            m_bufferInfo = bufferInfo;
            m_offset = 0;
        }
    }
}
