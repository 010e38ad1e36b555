/*
 * Copies one track's compressed samples straight from the extractor to the muxer, one sample per
 * StepPipeline call, with no codec involved. The constructor hands the track's format to the
 * muxer, so this track is never the one the muxer waits for; Setup and Release have nothing to do.
 * When the extractor runs out, it writes an empty end-of-stream sample and marks the track
 * finished.
 */
namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using Android.Media;
    using Java.Nio;

    /// <summary>
    /// Copies one track's samples from the extractor to the muxer as they are (key frames kept as
    /// sync frames); the track's format is the output format.
    /// </summary>
    internal class PassThroughTrackTranscoder : ITrackTranscoder
    {
        private const int DefaultBufferSize = 1024 * 1024;

        private MediaExtractor m_extractor;
        private int m_trackIndex;
        private QueuedMuxer m_muxer;
        private QueuedMuxer.SampleType m_sampleType;
        private MediaCodec.BufferInfo m_bufferInfo = new MediaCodec.BufferInfo();
        private int m_bufferSize;
        private ByteBuffer m_buffer;
        private bool m_isEOS;
        private MediaFormat m_actualOutputFormat;
        private long m_writtenPresentationTimeUs;

        public PassThroughTrackTranscoder(MediaExtractor extractor, int trackIndex, QueuedMuxer muxer, QueuedMuxer.SampleType sampleType)
        {
            m_extractor = extractor;
            m_trackIndex = trackIndex;
            m_muxer = muxer;
            m_sampleType = sampleType;

            m_actualOutputFormat = m_extractor.GetTrackFormat(m_trackIndex);
            m_muxer.SetOutputFormat(m_sampleType, m_actualOutputFormat);
            // Sized by the track's KeyMaxInputSize, or 1 MiB when the format gives none. Every
            // sample is read into this one reusable buffer.
            m_bufferSize = m_actualOutputFormat.GetInteger(MediaFormat.KeyMaxInputSize, DefaultBufferSize);
            m_buffer = ByteBuffer.AllocateDirect(m_bufferSize).Order(ByteOrder.NativeOrder());
        }

        public void Setup()
        {
        }

        public MediaFormat GetDeterminedFormat()
        {
            return m_actualOutputFormat;
        }

        public bool StepPipeline()
        {
            if (m_isEOS)
            {
                return false;
            }
            int trackIndex = m_extractor.SampleTrackIndex;
            if (trackIndex < 0)
            {
                m_buffer.Clear();
                m_bufferInfo.Set(0, 0, 0, MediaCodecBufferFlags.EndOfStream);
                m_muxer.WriteSampleData(m_sampleType, m_buffer, m_bufferInfo);
                m_isEOS = true;
                return true;
            }
            // Another track's sample comes next: returns false without advancing and leaves that
            // sample for its own track.
            if (trackIndex != m_trackIndex)
            {
                return false;
            }

            m_buffer.Clear();
            int sampleSize = m_extractor.ReadSampleData(m_buffer, 0);
            bool isKeyFrame = (m_extractor.SampleFlags & MediaExtractorSampleFlags.Sync) != 0;
            // The extractor's time and sync flag are carried over, so key frames stay sync frames
            // in the output.
            m_bufferInfo.Set(0, sampleSize, m_extractor.SampleTime, isKeyFrame ? MediaCodecBufferFlags.SyncFrame : MediaCodecBufferFlags.None);
            m_muxer.WriteSampleData(m_sampleType, m_buffer, m_bufferInfo);
            m_writtenPresentationTimeUs = m_bufferInfo.PresentationTimeUs;

            // Advances only after the sample is written, because the next read reuses m_buffer.
            m_extractor.Advance();
            return true;
        }

        public long GetWrittenPresentationTimeUs()
        {
            return m_writtenPresentationTimeUs;
        }

        public bool IsFinished()
        {
            return m_isEOS;
        }

        public void Release()
        {
        }
    }
}
