/*
 * Re-encodes one audio track by putting a PCM conversion step between the decoder and the encoder;
 * the base class moves extractor samples in and encoder output on to the muxer. DrainDecoder
 * copies each decoded buffer out, converts it to the output channel count and rate, and queues it
 * as a PcmChunk. FeedEncoder later empties that queue into encoder input buffers, splitting a
 * chunk across several buffers when it does not fit in one. The queue lets the two codecs proceed
 * independently. The end-of-stream marker travels through the same queue, so it reaches the
 * encoder after the last samples. Setup must run before the first step.
 */
namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using System.Collections.Generic;
    using Android.Media;
    using Java.Nio;

    /// <summary>
    /// Re-encodes one audio track: extractor, decoder, then the decoded 16-bit PCM remixed to the
    /// output's channel count (mono doubled, more channels averaged) and resampled to its rate,
    /// encoder, muxer. Each step moves what can move without waiting.
    /// </summary>
    internal class AudioTrackTranscoder : CodecTrackTranscoderBase
    {
        /// <summary>
        /// 16-bit PCM: two bytes per sample, used to convert between byte counts and sample counts.
        /// </summary>
        private const int BytesPerSample = 2;

        /// <summary>
        /// Samples are already in the output's channels and rate. Offset counts the samples already
        /// handed to the encoder, and an IsEndOfStream chunk carries no samples.
        /// </summary>
        private class PcmChunk
        {
            public short[] Samples;
            public int Offset;
            public long PresentationTimeUs;
            public bool IsEndOfStream;
        }


        private int m_inputChannelCount;
        private int m_inputSampleRate;
        private int m_outputChannelCount;
        private int m_outputSampleRate;
        private Queue<PcmChunk> m_pcmChunks = new Queue<PcmChunk>();

        public AudioTrackTranscoder(MediaExtractor extractor, int trackIndex, MediaFormat outputFormat, QueuedMuxer muxer)
            : base(extractor, trackIndex, outputFormat, muxer, QueuedMuxer.SampleType.AUDIO)
        {
        }

        public override void Setup()
        {
            // Selects the track so the extractor delivers this track's samples.
            m_extractor.SelectTrack(m_trackIndex);

            m_encoder = MediaCodec.CreateEncoderByType(m_outputFormat.GetString(MediaFormat.KeyMime));
            m_encoder.Configure(m_outputFormat, null, null, MediaCodecConfigFlags.Encode);
            m_encoder.Start();
            m_encoderStarted = true;

            MediaFormat inputFormat = m_extractor.GetTrackFormat(m_trackIndex);
            m_decoder = MediaCodec.CreateDecoderByType(inputFormat.GetString(MediaFormat.KeyMime));
            m_decoder.Configure(inputFormat, null, null, 0);
            m_decoder.Start();
            m_decoderStarted = true;

            // Values from the container; the decoder's own format may replace the input values
            // when it reports OutputFormatChanged.
            m_inputChannelCount = inputFormat.GetInteger(MediaFormat.KeyChannelCount);
            m_inputSampleRate = inputFormat.GetInteger(MediaFormat.KeySampleRate);
            m_outputChannelCount = m_outputFormat.GetInteger(MediaFormat.KeyChannelCount);
            m_outputSampleRate = m_outputFormat.GetInteger(MediaFormat.KeySampleRate);
        }

        protected override int DrainDecoder()
        {
            if (m_isDecoderEOS)
            {
                return DrainStateNone;
            }
            int result = m_decoder.DequeueOutputBuffer(m_bufferInfo, 0);
            switch (result)
            {
                case (int)MediaCodecInfoState.TryAgainLater:
                    return DrainStateNone;
                case (int)MediaCodecInfoState.OutputFormatChanged:
                    MediaFormat decodedFormat = m_decoder.OutputFormat;
                    // The decoded format overrides the container's values, because Convert must
                    // use the layout the decoder actually produces. The rate keeps its previous
                    // value when the new format has none.
                    if (decodedFormat != null && decodedFormat.ContainsKey(MediaFormat.KeyChannelCount))
                    {
                        m_inputChannelCount = decodedFormat.GetInteger(MediaFormat.KeyChannelCount);
                        m_inputSampleRate = decodedFormat.GetInteger(MediaFormat.KeySampleRate, m_inputSampleRate);
                    }
                    return DrainStateShouldRetryImmediately;
                case (int)MediaCodecInfoState.OutputBuffersChanged:
                    return DrainStateShouldRetryImmediately;
            }

            if ((m_bufferInfo.Flags & MediaCodecBufferFlags.EndOfStream) != 0)
            {
                // The end marker is queued behind any pending PCM, so the encoder receives it only
                // after all the samples.
                m_isDecoderEOS = true;
                m_pcmChunks.Enqueue(new PcmChunk { IsEndOfStream = true });
            }
            else if (m_bufferInfo.Size > 0)
            {
                // Duplicate leaves the codec buffer's own position and limit untouched. Clear and
                // Position then reach the valid range, and Get reads exactly Size bytes from
                // Offset.
                ByteBuffer decoded = m_decoder.GetOutputBuffer(result).Duplicate();
                decoded.Order(ByteOrder.NativeOrder());
                decoded.Clear();
                decoded.Position(m_bufferInfo.Offset);
                var bytes = new byte[m_bufferInfo.Size];
                decoded.Get(bytes);
                m_pcmChunks.Enqueue(new PcmChunk { Samples = Convert(bytes), PresentationTimeUs = m_bufferInfo.PresentationTimeUs });
            }
            // Released in every case, including end of stream, so the decoder can reuse the
            // buffer.
            m_decoder.ReleaseOutputBuffer(result, false);
            return DrainStateConsumed;
        }

        /// <summary>
        /// Fills one encoder input buffer from the converted PCM; false when there is nothing to
        /// feed or no buffer is free.
        /// </summary>
        protected override bool FeedEncoder()
        {
            if (m_pcmChunks.Count == 0)
            {
                return false;
            }
            // Zero timeout: returns at once with a negative index when no input buffer is free.
            int index = m_encoder.DequeueInputBuffer(0);
            if (index < 0)
            {
                return false;
            }

            PcmChunk chunk = m_pcmChunks.Peek();
            if (chunk.IsEndOfStream)
            {
                m_pcmChunks.Dequeue();
                // An empty buffer flagged end of stream. Returning false ends the feeding loop for
                // this step.
                m_encoder.QueueInputBuffer(index, 0, 0, 0, MediaCodecBufferFlags.EndOfStream);
                return false;
            }

            ByteBuffer input = m_encoder.GetInputBuffer(index);
            // Takes as many whole samples as fit. For example, 3000 samples left and a 4096-byte
            // buffer gives min(3000, 2048) = 2048 samples.
            int sampleCount = System.Math.Min(chunk.Samples.Length - chunk.Offset, input.Remaining() / BytesPerSample);
            var bytes = new byte[sampleCount * BytesPerSample];
            System.Buffer.BlockCopy(chunk.Samples, chunk.Offset * BytesPerSample, bytes, 0, bytes.Length);
            input.Put(bytes);

            // the time of the chunk's first sample fed now
            long presentationTimeUs = chunk.PresentationTimeUs + (long)chunk.Offset / m_outputChannelCount * 1000000L / m_outputSampleRate;
            // Advanced only after the time is taken from the old Offset. For example, stereo at
            // 48000 Hz with Offset 2048 is 1024 frames in, which is 1024 * 1000000 / 48000 = 21333
            // µs after the chunk's time.
            chunk.Offset += sampleCount;
            if (chunk.Offset >= chunk.Samples.Length)
            {
                // A chunk leaves the queue only when it is fully fed; a partly fed chunk stays at
                // the head for the next buffer.
                m_pcmChunks.Dequeue();
            }
            m_encoder.QueueInputBuffer(index, 0, bytes.Length, presentationTimeUs, MediaCodecBufferFlags.None);
            return true;
        }

        /// <summary>
        /// Decoded bytes (16-bit PCM, interleaved) to the output's channels and rate.
        /// </summary>
        private short[] Convert(byte[] bytes)
        {
            // The integer division drops an odd trailing byte.
            var input = new short[bytes.Length / BytesPerSample];
            System.Buffer.BlockCopy(bytes, 0, input, 0, input.Length * BytesPerSample);

            // At least 1, so a zero or unknown channel count cannot cause a division by zero.
            int inChannels = System.Math.Max(1, m_inputChannelCount);
            int outChannels = System.Math.Max(1, m_outputChannelCount);
            int inFrames = input.Length / inChannels;
            // The frame count scales by the rate ratio. For example, 1024 frames from 44100 to
            // 48000 Hz gives 1024 * 48000 / 44100 = 1114. An unknown input rate keeps the count
            // unchanged.
            int outFrames = m_inputSampleRate == m_outputSampleRate || m_inputSampleRate <= 0
                ? inFrames
                : (int)((long)inFrames * m_outputSampleRate / m_inputSampleRate);
            // Same channels and same length: the samples pass through as they are.
            if (inChannels == outChannels && outFrames == inFrames)
            {
                return input;
            }

            var output = new short[outFrames * outChannels];
            for (int frame = 0; frame < outFrames; frame++)
            {
                // Picks the nearest earlier input frame, with no interpolation. For 1114 output
                // frames from 1024, output frame 1000 reads input frame 1000 * 1024 / 1114 = 919.
                int inFrame = outFrames == inFrames ? frame : (int)((long)frame * inFrames / outFrames);
                for (int channel = 0; channel < outChannels; channel++)
                {
                    int value;
                    if (inChannels == outChannels)
                    {
                        value = input[inFrame * inChannels + channel];
                    }
                    else if (inChannels < outChannels)
                    {
                        // More output channels: each output channel takes the input channel with
                        // the same number, and the last input channel repeats, so mono fills every
                        // output channel.
                        value = input[inFrame * inChannels + System.Math.Min(channel, inChannels - 1)];
                    }
                    else
                    {
                        // Fewer output channels: every output channel gets the mean of all input
                        // channels. For example, 1000 and 3000 give 2000 in each.
                        int sum = 0;
                        for (int c = 0; c < inChannels; c++)
                        {
                            sum += input[inFrame * inChannels + c];
                        }
                        value = sum / inChannels;
                    }
                    // Each branch yields an input sample or a mean of input samples, so the value
                    // is always within short range and the cast loses nothing.
                    output[frame * outChannels + channel] = (short)value;
                }
            }
            return output;
        }
    }
}
