namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using System.Threading;
    using Android.Graphics;
    using Android.Media;
    using Renmevik.Component.MonoDroidMedia.Classic;
    using Renmevik.Component.MonoDroidMedia.VideoComposition;
    using Renmevik.Math;

    /// <summary>
    /// Re-encodes one video track: extractor, decoder rendering into a texture, the texture drawn
    /// on the encoder's input surface (at the frame's time), encoder, muxer. Each step moves what
    /// can move without waiting, but for a rendered frame, which it waits for (2.5 s at most).
    /// </summary>
    internal class VideoTrackTranscoder : CodecTrackTranscoderBase
    {
        private const int FrameWaitTimeoutMs = 2500;

        /// <summary>
        /// Tells the transcoder a decoded frame reached the texture.
        /// </summary>
        private class FrameListener : Java.Lang.Object, SurfaceTexture.IOnFrameAvailableListener
        {
            private VideoTrackTranscoder m_owner;

            public FrameListener(VideoTrackTranscoder owner)
            {
                m_owner = owner;
            }

            public void OnFrameAvailable(SurfaceTexture surfaceTexture)
            {
                lock (m_owner.m_frameSyncObject)
                {
                    m_owner.m_frameAvailable = true;
                    Monitor.PulseAll(m_owner.m_frameSyncObject);
                }
            }
        }

        private InputSurface m_inputSurface;
        private Texture2dProgram m_program;
        private Drawable2d m_rect;
        private Sprite2d m_sprite;
        private int m_textureId;
        private SurfaceTexture m_surfaceTexture;
        private Android.Views.Surface m_decoderSurface;
        private float[] m_texMatrix = new float[16];
        private float[] m_mvpMatrix = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        private object m_frameSyncObject = new object();
        private bool m_frameAvailable;

        public VideoTrackTranscoder(MediaExtractor extractor, int trackIndex, MediaFormat outputFormat, QueuedMuxer muxer)
            : base(extractor, trackIndex, outputFormat, muxer, QueuedMuxer.SampleType.VIDEO)
        {
        }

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
            m_program = new Texture2dProgram(Texture2dProgram.ProgramType.TEXTURE_EXT);
            m_rect = new Drawable2d(Drawable2d.Prefab.RECT);
            m_rect.setRect(new Rect2(new Vector2(-1, 1), new Vector2(1, -1)));
            m_sprite = new Sprite2d(m_rect);
            m_textureId = m_program.createTextureObject();
            m_sprite.setTexture(m_textureId);
            m_surfaceTexture = new SurfaceTexture(m_textureId);
            m_surfaceTexture.SetOnFrameAvailableListener(new FrameListener(this));
            m_decoderSurface = new Android.Views.Surface(m_surfaceTexture);

            MediaFormat inputFormat = m_extractor.GetTrackFormat(m_trackIndex);
            m_decoder = MediaCodec.CreateDecoderByType(inputFormat.GetString(MediaFormat.KeyMime));
            m_decoder.Configure(inputFormat, m_decoderSurface, null, 0);
            m_decoder.Start();
            m_decoderStarted = true;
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
                case (int)MediaCodecInfoState.OutputBuffersChanged:
                    return DrainStateShouldRetryImmediately;
            }
            if ((m_bufferInfo.Flags & MediaCodecBufferFlags.EndOfStream) != 0)
            {
                m_encoder.SignalEndOfInputStream();
                m_isDecoderEOS = true;
                m_bufferInfo.Size = 0;
            }
            bool doRender = m_bufferInfo.Size > 0;
            m_decoder.ReleaseOutputBuffer(result, doRender);
            if (doRender)
            {
                AwaitNewImage();
                DrawImage();
                m_inputSurface.SetPresentationTime(m_bufferInfo.PresentationTimeUs * 1000);
                m_inputSurface.SwapBuffers();
            }
            return DrainStateConsumed;
        }

        private void AwaitNewImage()
        {
            lock (m_frameSyncObject)
            {
                while (!m_frameAvailable)
                {
                    if (!Monitor.Wait(m_frameSyncObject, FrameWaitTimeoutMs))
                    {
                        throw new Java.Lang.RuntimeException("VideoTrackTranscoder: frame wait timed out");
                    }
                }
                m_frameAvailable = false;
            }
            m_surfaceTexture.UpdateTexImage();
        }

        private void DrawImage()
        {
            m_surfaceTexture.GetTransformMatrix(m_texMatrix);
            m_sprite.draw(m_program, m_mvpMatrix, m_texMatrix);
        }

        public override void Release()
        {
            if (m_decoderSurface != null)
            {
                m_decoderSurface.Release();
                m_decoderSurface = null;
            }
            if (m_surfaceTexture != null)
            {
                m_surfaceTexture.Release();
                m_surfaceTexture = null;
            }
            if (m_program != null)
            {
                Glx.GlUtil.deleteTexture(m_textureId);
                m_program.release();
                m_program = null;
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
