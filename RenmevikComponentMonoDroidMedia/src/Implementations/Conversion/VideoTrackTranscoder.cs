/*
 * Transcodes a video track by running decoded frames through a GL texture into an encoder whose
 * input is a surface. Setup creates the encoder and its input surface, makes that surface's
 * context current, creates the sprite, and only then configures the decoder to output into the
 * sprite's surface. Each DrainDecoder call handles at most one decoder output buffer: it releases
 * the buffer to the texture, waits for OnFrameAvailable, draws the frame and submits it with its
 * timestamp. The callback and the waiting thread hand each frame over through a lock and a flag.
 */
namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using System.Threading;
    using Android.Graphics;
    using Android.Media;
    using Renmevik.Component.MonoDroidMedia.VideoComposition;
    using Renmevik.Math;

    /// <summary>
    /// Re-encodes one video track: extractor, decoder rendering into a texture, the texture drawn
    /// on the encoder's input surface (at the frame's time), encoder, muxer. Each step moves what
    /// can move without waiting, but for a rendered frame, which it waits for (2.5 s at most).
    /// </summary>
    internal class VideoTrackTranscoder : CodecTrackTranscoderBase, IFrameAvailableCallback
    {
        /// <summary>
        /// AwaitNewImage waits at most this many milliseconds for each rendered frame, then throws.
        /// </summary>
        private const int FrameWaitTimeoutMs = 2500;

        /// <summary>
        /// Wraps the encoder's input surface; the frames drawn here become the encoder's input.
        /// </summary>
        private InputSurface m_inputSurface;
        /// <summary>
        /// Owns the texture and surface the decoder renders into, and reports each new frame back
        /// to OnFrameAvailable.
        /// </summary>
        private Glx.ExternalTextureSprite m_decodedFrame;
        /// <summary>
        /// Full clip space, from top-left (-1, 1) to bottom-right (1, -1), so each frame covers the
        /// whole output.
        /// </summary>
        private Rect2 m_clipSpace = new Rect2(new Vector2(-1, 1), new Vector2(1, -1));
        /// <summary>
        /// A 4x4 identity matrix, so the frame is drawn without any transform.
        /// </summary>
        private float[] m_mvpMatrix = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        /// <summary>
        /// The lock that guards m_frameAvailable between OnFrameAvailable and AwaitNewImage.
        /// </summary>
        private object m_frameSyncObject = new object();
        private bool m_frameAvailable;

        public VideoTrackTranscoder(MediaExtractor extractor, int trackIndex, MediaFormat outputFormat, QueuedMuxer muxer)
            : base(extractor, trackIndex, outputFormat, muxer, QueuedMuxer.SampleType.VIDEO)
        {
        }

        /// <summary>
        /// The order matters: the input surface has to be created after Configure and before Start,
        /// and its context must be current before the sprite creates its texture.
        /// </summary>
        public override void Setup()
        {
            m_extractor.SelectTrack(m_trackIndex);

            m_encoder = MediaCodec.CreateEncoderByType(m_outputFormat.GetString(MediaFormat.KeyMime));
            m_encoder.Configure(m_outputFormat, null, null, MediaCodecConfigFlags.Encode);
            m_inputSurface = new InputSurface(m_encoder.CreateInputSurface());
            m_inputSurface.MakeCurrent();
            m_encoder.Start();
            m_encoderStarted = true;

            // the decoder renders into a texture of the encoder surface's context
            m_decodedFrame = new Glx.ExternalTextureSprite(this);

            MediaFormat inputFormat = m_extractor.GetTrackFormat(m_trackIndex);
            m_decoder = MediaCodec.CreateDecoderByType(inputFormat.GetString(MediaFormat.KeyMime));
            // The decoder's output surface is the sprite's, so decoded frames never come back as
            // byte buffers; flag 0 configures it as a decoder.
            m_decoder.Configure(inputFormat, m_decodedFrame.DecoderSurface, null, 0);
            m_decoder.Start();
            m_decoderStarted = true;
        }

        /// <summary>
        /// Returns DrainStateNone when there is no output yet or the stream has already ended. It
        /// returns DrainStateShouldRetryImmediately on a format or buffer change, and
        /// DrainStateConsumed once a buffer has been handled.
        /// </summary>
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
                case (int)MediaCodecInfoState.OutputBuffersChanged:
                    return DrainStateShouldRetryImmediately;
            }
            // The encoder reads from a surface, so the end of the stream has to be signalled to it
            // directly; setting Size to 0 keeps the end-of-stream buffer from being rendered.
            if ((m_bufferInfo.Flags & MediaCodecBufferFlags.EndOfStream) != 0)
            {
                m_encoder.SignalEndOfInputStream();
                m_isDecoderEOS = true;
                m_bufferInfo.Size = 0;
            }
            // Passing true releases the buffer to the decoder's surface, which later raises
            // OnFrameAvailable; an empty buffer is dropped without a draw.
            bool doRender = m_bufferInfo.Size > 0;
            m_decoder.ReleaseOutputBuffer(result, doRender);
            if (doRender)
            {
                AwaitNewImage();
                DrawImage();
                // Converts microseconds to nanoseconds, e.g. 33,366 µs becomes 33,366,000 ns.
                m_inputSurface.SetPresentationTime(m_bufferInfo.PresentationTimeUs * 1000);
                m_inputSurface.SwapBuffers();
            }
            return DrainStateConsumed;
        }

        /// <summary>
        /// Tells the transcoder a decoded frame reached the texture.
        /// </summary>
        public void OnFrameAvailable(SurfaceTexture surfaceTexture)
        {
            // Sets the flag under the lock before pulsing, so a frame that arrives before
            // AwaitNewImage starts waiting is not lost.
            lock (m_frameSyncObject)
            {
                m_frameAvailable = true;
                Monitor.PulseAll(m_frameSyncObject);
            }
        }

        private void AwaitNewImage()
        {
            lock (m_frameSyncObject)
            {
                // The loop rechecks the flag after every wake-up; Wait returns false only when the
                // timeout runs out.
                while (!m_frameAvailable)
                {
                    if (!Monitor.Wait(m_frameSyncObject, FrameWaitTimeoutMs))
                    {
                        throw new Java.Lang.RuntimeException("VideoTrackTranscoder: frame wait timed out");
                    }
                }
                // Resets the flag so that the next wait needs the next frame.
                m_frameAvailable = false;
            }
            // Runs after the lock is released, so a new OnFrameAvailable call is not held up
            // during this step.
            m_decodedFrame.LatchFrame();
        }

        private void DrawImage()
        {
            m_decodedFrame.Draw(m_clipSpace, m_mvpMatrix, false);
        }

        /// <summary>
        /// Frees the sprite and the surface before the base class releases the codecs; nulling the
        /// fields makes a second call skip them.
        /// </summary>
        public override void Release()
        {
            if (m_decodedFrame != null)
            {
                m_decodedFrame.Release();
                m_decodedFrame = null;
            }
            if (m_inputSurface != null)
            {
                m_inputSurface.Release();
                m_inputSurface = null;
            }
            base.Release();
        }
    }
}
