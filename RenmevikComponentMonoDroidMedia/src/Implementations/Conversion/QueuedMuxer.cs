/*
 * Sits in front of a MediaMuxer, which needs every track added before Start and accepts samples
 * only after Start. Track transcoders call SetOutputFormat once their format is known and
 * WriteSampleData for every sample. Until all expected formats are present, samples are copied
 * into one growing direct buffer, with their type, size, time and flags recorded in order. The
 * last missing format triggers validation, adding the tracks, Start and replaying the held
 * samples; after that, writes go straight through.
 */
namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using System.Collections.Generic;
    using Android.Media;
    using Java.Nio;

    /// <summary>
    /// Holds samples back until the format of every expected track is known: then the formats are
    /// validated (validate*OutputFormat), the tracks added, the muxer started and the held samples
    /// written in their order; later samples are written at once.
    /// </summary>
    internal class QueuedMuxer
    {
        public enum SampleType
        {
            VIDEO,
            AUDIO
        }

        private class SampleInfo
        {
            public SampleType Type;
            public int Size;
            public long PresentationTimeUs;
            public MediaCodecBufferFlags Flags;
        }

        private const int BufferSize = 64 * 1024;

        private MediaMuxer m_muxer;
        private bool m_hasVideo;
        private bool m_hasAudio;
        private MediaFormat m_videoFormat;
        private MediaFormat m_audioFormat;
        /// <summary>
        /// Stay -1 until the tracks are added. hasVideo and hasAudio say which formats must arrive
        /// before the muxer starts.
        /// </summary>
        private int m_videoTrackIndex = -1;
        private int m_audioTrackIndex = -1;
        private ByteBuffer m_byteBuffer;
        private List<SampleInfo> m_sampleInfoList = new List<SampleInfo>();
        private bool m_started;

        public event ValidateOutputFormatHandler validateVideoOutputFormat;
        public event ValidateOutputFormatHandler validateAudioOutputFormat;

        public QueuedMuxer(MediaMuxer muxer, bool hasVideo, bool hasAudio)
        {
            m_muxer = muxer;
            m_hasVideo = hasVideo;
            m_hasAudio = hasAudio;
        }

        public void SetOutputFormat(SampleType sampleType, MediaFormat format)
        {
            if (sampleType == SampleType.VIDEO)
            {
                m_videoFormat = format;
            }
            else
            {
                m_audioFormat = format;
            }
            OnSetOutputFormat();
        }

        private void OnSetOutputFormat()
        {
            // An expected format is still missing, so nothing is added or started yet.
            if ((m_hasVideo && m_videoFormat == null) || (m_hasAudio && m_audioFormat == null))
            {
                return;
            }

            if (m_hasVideo)
            {
                if (validateVideoOutputFormat != null)
                {
                    validateVideoOutputFormat(this, m_videoFormat);
                }
                // Video is added before audio, and the indices MediaMuxer returns are kept for
                // GetTrackIndex.
                m_videoTrackIndex = m_muxer.AddTrack(m_videoFormat);
            }
            if (m_hasAudio)
            {
                if (validateAudioOutputFormat != null)
                {
                    validateAudioOutputFormat(this, m_audioFormat);
                }
                m_audioTrackIndex = m_muxer.AddTrack(m_audioFormat);
            }
            m_muxer.Start();
            m_started = true;

            if (m_byteBuffer != null)
            {
                // Flip sets the limit to the end of what was held. Each sample is then found by
                // its running offset; for example, sizes 100 and 250 are written from offsets 0
                // and 100.
                m_byteBuffer.Flip();
                var bufferInfo = new MediaCodec.BufferInfo();
                int offset = 0;
                foreach (var sampleInfo in m_sampleInfoList)
                {
                    bufferInfo.Set(offset, sampleInfo.Size, sampleInfo.PresentationTimeUs, sampleInfo.Flags);
                    m_byteBuffer.Position(offset);
                    m_muxer.WriteSampleData(GetTrackIndex(sampleInfo.Type), m_byteBuffer, bufferInfo);
                    offset += sampleInfo.Size;
                }
            }
            // The list and buffer are dropped because every later sample is written directly.
            m_sampleInfoList.Clear();
            m_byteBuffer = null;
        }

        public void WriteSampleData(SampleType sampleType, ByteBuffer byteBuf, MediaCodec.BufferInfo bufferInfo)
        {
            if (m_started)
            {
                m_muxer.WriteSampleData(GetTrackIndex(sampleType), byteBuf, bufferInfo);
                return;
            }

            // Limits the caller's buffer to this sample, so Put copies exactly Size bytes starting
            // at Offset.
            byteBuf.Limit(bufferInfo.Offset + bufferInfo.Size);
            byteBuf.Position(bufferInfo.Offset);
            if (m_byteBuffer == null)
            {
                m_byteBuffer = ByteBuffer.AllocateDirect(BufferSize).Order(ByteOrder.NativeOrder());
            }
            // The capacity doubles, or grows just enough if doubling is too small. For example,
            // with 60 KiB held in 64 KiB and a 10 KiB sample, the new size is max(128, 70) = 128
            // KiB.
            if (m_byteBuffer.Remaining() < bufferInfo.Size)
            {
                // more held back than the buffer takes: a larger one with what it held
                var larger = ByteBuffer.AllocateDirect(System.Math.Max(m_byteBuffer.Capacity() * 2, m_byteBuffer.Position() + bufferInfo.Size)).Order(ByteOrder.NativeOrder());
                m_byteBuffer.Flip();
                larger.Put(m_byteBuffer);
                m_byteBuffer = larger;
            }
            m_byteBuffer.Put(byteBuf);
            m_sampleInfoList.Add(new SampleInfo
            {
                Type = sampleType,
                Size = bufferInfo.Size,
                PresentationTimeUs = bufferInfo.PresentationTimeUs,
                Flags = bufferInfo.Flags
            });
        }

        /// <summary>
        /// Used only once the muxer has started, because before Start samples are held rather than
        /// written.
        /// </summary>
        private int GetTrackIndex(SampleType sampleType)
        {
            return sampleType == SampleType.VIDEO ? m_videoTrackIndex : m_audioTrackIndex;
        }
    }
}
