using Android.Media;
using Java.Nio;

namespace Renmevik.Component.MonoDroidMedia
{
    /// <summary>
    /// A copy of one extracted sample, kept by DecoderState until the decoder has a free input
    /// buffer for it. Pooled: DecoderState resets its fields when it releases it.
    /// </summary>
    class TempBuffer
    {
        public long m_sampleTime = -1;
        public int m_size;
        public byte[] m_buffer;
        public MediaExtractorSampleFlags m_flags;

        /// <summary>
        /// Copies size bytes of srcBuffer, from its start, into buffer (at least size long).
        /// </summary>
        public void Init(long sampleTime, ByteBuffer srcBuffer, int size, byte[] buffer, MediaExtractorSampleFlags flags)
        {
            m_sampleTime = sampleTime;
            m_size = size;
            m_buffer = buffer;
            m_flags = flags;

            srcBuffer.Rewind();
            srcBuffer.Get(m_buffer, 0, size);
            srcBuffer.Rewind();
        }

        /// <summary>
        /// Writes the sample at the start of the decoder's input buffer.
        /// </summary>
        public void CopyTo(ByteBuffer destBuffer)
        {
            destBuffer.Clear();
            destBuffer.Put(m_buffer, 0, m_size);
        }
    }
}
