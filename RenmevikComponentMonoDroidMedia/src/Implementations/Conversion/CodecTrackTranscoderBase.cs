/*
 * Runs one track's decode-then-encode pipeline without blocking. StepPipeline polls each stage
 * with zero timeouts and reports whether anything moved, so a caller repeats it until IsFinished.
 * Subclasses create and start the codecs in Setup and supply DrainDecoder, plus FeedEncoder where
 * decoded data needs converting first. End of stream passes from the extractor to the decoder to
 * the encoder as flags, and the encoder's end marks the track finished. The encoder's single
 * OutputFormatChanged gives the format the muxer receives, and it must arrive before any output
 * buffer.
 */
namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using Android.Media;

    /// <summary>
    /// What the re-encoding track transcoders share: feeding the decoder from the extractor, and
    /// draining the encoder into the muxer (its actual format first, then its samples but the
    /// codec configuration, which goes with the format).
    /// </summary>
    internal abstract class CodecTrackTranscoderBase : ITrackTranscoder
    {
        /// <summary>
        /// Drain results: nothing could move; a format or buffer change that calls for an immediate
        /// retry; or one buffer moved.
        /// </summary>
        protected const int DrainStateNone = 0;
        protected const int DrainStateShouldRetryImmediately = 1;
        protected const int DrainStateConsumed = 2;

        protected MediaExtractor m_extractor;
        protected int m_trackIndex;
        protected MediaFormat m_outputFormat;
        protected QueuedMuxer m_muxer;
        /// <summary>
        /// Shared by DrainEncoder and the subclass's DrainDecoder, so each dequeue overwrites it.
        /// </summary>
        protected MediaCodec.BufferInfo m_bufferInfo = new MediaCodec.BufferInfo();
        protected MediaCodec m_decoder;
        protected MediaCodec m_encoder;
        protected bool m_isDecoderEOS;
        protected bool m_decoderStarted;
        protected bool m_encoderStarted;
        private QueuedMuxer.SampleType m_sampleType;
        private MediaFormat m_actualOutputFormat;
        private bool m_isExtractorEOS;
        private bool m_isEncoderEOS;
        private long m_writtenPresentationTimeUs;

        protected CodecTrackTranscoderBase(MediaExtractor extractor, int trackIndex, MediaFormat outputFormat, QueuedMuxer muxer, QueuedMuxer.SampleType sampleType)
        {
            m_extractor = extractor;
            m_trackIndex = trackIndex;
            m_outputFormat = outputFormat;
            m_muxer = muxer;
            m_sampleType = sampleType;
        }

        public abstract void Setup();

        /// <summary>
        /// Moves what can move without waiting: encoder output to the muxer, decoder output on,
        /// what waits for the encoder into it, extractor samples into the decoder.
        /// </summary>
        public bool StepPipeline()
        {
            bool busy = false;

            int status;
            // Later stages are drained first, so buffers they free are available when earlier
            // stages push into them within the same step.
            while (DrainEncoder() != DrainStateNone)
            {
                busy = true;
            }
            // Retries only after a format or buffer change; it stops once one buffer is consumed
            // or none is ready.
            do
            {
                status = DrainDecoder();
                if (status != DrainStateNone)
                {
                    busy = true;
                }
            } while (status == DrainStateShouldRetryImmediately);
            while (FeedEncoder())
            {
                busy = true;
            }
            // Feeds until the decoder has no free input buffer, the samples run out, or another
            // track's sample comes next.
            while (DrainExtractor() != DrainStateNone)
            {
                busy = true;
            }
            return busy;
        }

        /// <summary>
        /// Takes one decoder output buffer on (to the encoder, or to what feeds it).
        /// </summary>
        protected abstract int DrainDecoder();

        /// <summary>
        /// Feeds the encoder from what the decoder gave, where that is not direct; true when it
        /// fed one buffer.
        /// </summary>
        protected virtual bool FeedEncoder()
        {
            return false;
        }

        public MediaFormat GetDeterminedFormat()
        {
            return m_actualOutputFormat;
        }

        protected int DrainExtractor()
        {
            if (m_isExtractorEOS)
            {
                return DrainStateNone;
            }
            int trackIndex = m_extractor.SampleTrackIndex;
            // The next sample belongs to another track. This one waits, without advancing, until
            // the extractor has moved past that sample.
            if (trackIndex >= 0 && trackIndex != m_trackIndex)
            {
                return DrainStateNone;
            }
            int result = m_decoder.DequeueInputBuffer(0);
            if (result < 0)
            {
                return DrainStateNone;
            }
            // A negative index means no samples are left: the free input buffer carries the
            // end-of-stream flag and no data.
            if (trackIndex < 0)
            {
                m_isExtractorEOS = true;
                m_decoder.QueueInputBuffer(result, 0, 0, 0, MediaCodecBufferFlags.EndOfStream);
                return DrainStateNone;
            }
            int sampleSize = m_extractor.ReadSampleData(m_decoder.GetInputBuffer(result), 0);
            bool isKeyFrame = (m_extractor.SampleFlags & MediaExtractorSampleFlags.Sync) != 0;
            // Keeps the container's sample time and marks key frames as sync frames.
            m_decoder.QueueInputBuffer(result, 0, sampleSize, m_extractor.SampleTime, isKeyFrame ? MediaCodecBufferFlags.SyncFrame : MediaCodecBufferFlags.None);
            m_extractor.Advance();
            return DrainStateConsumed;
        }

        protected int DrainEncoder()
        {
            if (m_isEncoderEOS)
            {
                return DrainStateNone;
            }
            int result = m_encoder.DequeueOutputBuffer(m_bufferInfo, 0);
            switch (result)
            {
                case (int)MediaCodecInfoState.TryAgainLater:
                    return DrainStateNone;
                case (int)MediaCodecInfoState.OutputFormatChanged:
                    // The muxer learns the format only once, so a second change is rejected with
                    // an exception.
                    if (m_actualOutputFormat != null)
                    {
                        throw new Java.Lang.RuntimeException("Output format changed twice.");
                    }
                    m_actualOutputFormat = m_encoder.OutputFormat;
                    m_muxer.SetOutputFormat(m_sampleType, m_actualOutputFormat);
                    return DrainStateShouldRetryImmediately;
                case (int)MediaCodecInfoState.OutputBuffersChanged:
                    return DrainStateShouldRetryImmediately;
            }
            // A sample cannot be muxed before its format is known, because the muxer adds the
            // track from that format.
            if (m_actualOutputFormat == null)
            {
                throw new Java.Lang.RuntimeException("Could not determine actual output format.");
            }
            if ((m_bufferInfo.Flags & MediaCodecBufferFlags.EndOfStream) != 0)
            {
                m_isEncoderEOS = true;
                // The end-of-stream buffer is passed on with zero size and zero time, keeping only
                // its flags.
                m_bufferInfo.Set(0, 0, 0, m_bufferInfo.Flags);
            }
            if ((m_bufferInfo.Flags & MediaCodecBufferFlags.CodecConfig) != 0)
            {
                // the codec specific data went to the muxer with the format
                m_encoder.ReleaseOutputBuffer(result, false);
                return DrainStateShouldRetryImmediately;
            }
            m_muxer.WriteSampleData(m_sampleType, m_encoder.GetOutputBuffer(result), m_bufferInfo);
            // The end buffer's zero time is not recorded, so GetWrittenPresentationTimeUs keeps
            // the last real sample's time.
            if (!m_isEncoderEOS)
            {
                m_writtenPresentationTimeUs = m_bufferInfo.PresentationTimeUs;
            }
            m_encoder.ReleaseOutputBuffer(result, false);
            return DrainStateConsumed;
        }

        public long GetWrittenPresentationTimeUs()
        {
            return m_writtenPresentationTimeUs;
        }

        /// <summary>
        /// True only once the encoder's end-of-stream buffer has gone to the muxer.
        /// </summary>
        public bool IsFinished()
        {
            return m_isEncoderEOS;
        }

        /// <summary>
        /// Stops only codecs that were started, then releases them. Setting the fields to null
        /// makes a second Release do nothing.
        /// </summary>
        public virtual void Release()
        {
            if (m_decoder != null)
            {
                if (m_decoderStarted)
                {
                    m_decoder.Stop();
                }
                m_decoder.Release();
                m_decoder = null;
            }
            if (m_encoder != null)
            {
                if (m_encoderStarted)
                {
                    m_encoder.Stop();
                }
                m_encoder.Release();
                m_encoder = null;
            }
        }
    }
}
