namespace Renmevik.Component.MonoDroidMedia.VideoComposition
{
    using System;
    using System.Threading;
    using Android.Graphics;
    using Android.Media;
    using Android.Opengl;
    using Java.Nio;
    using Renmevik.Component.MonoDroidMedia.Classic;
    using Renmevik.Component.MonoDroidMedia.Glx;
    using Renmevik.Math;

    /// <summary>
    /// One source of the split-screen composition. Create opens it and reads its formats. Start
    /// (on the composition thread, whose EGL context draws the output) starts a video thread and,
    /// with audio, an audio thread. Each composed frame: the video thread decodes up to the first
    /// frame at or after the wanted position, renders it to its texture and sets
    /// VideoSampleReadySyncEvent; the composition thread draws it (Draw: the frame in its place of
    /// the output, then the track's drawings over it), sets the next position (or finishes) and
    /// lets the video thread go on (SignalVideoCompositionDone). The audio thread writes the
    /// decoded PCM between cue in and cue out, converted to the output's rate and channels, into
    /// an audio buffer the composition reads (ReadAudioSamples / TryReadAudioSamples).
    /// ExtractionThreadExitEvent is set once no thread of this source runs.
    /// </summary>
    internal class MediaExtractorAndDecoder : IFrameAvailableCallback
    {
        private const int DecoderTimeoutUs = 10000;
        private const int AudioWriteRetryMs = 10;

        private int m_index;
        private ThreadManager m_threadManager;
        private ICanvasRenderer m_canvasRenderer;
        private string m_sourcePath;

        private int m_videoTrackIndex = -1;
        private int m_audioTrackIndex = -1;
        private MediaFormat m_videoFormat;
        private MediaFormat m_audioFormat;

        private long m_cueInUs;
        private long m_cueOutUs;

        // video, drawn on the composition thread's context
        private ExternalTextureSprite m_decodedFrame;
        private float[] m_identityMatrix = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        private Texture2dColorProgram m_drawingsProgram;
        private int m_drawingsTextureId = -1;
        private GlQuadList2d m_drawingsQuad;
        private bool m_isFrameToLatch;
        private long m_framePositionUs;

        // video thread
        private long m_videoPositionUs;
        private bool m_isVideoFinished;
        private volatile bool m_hasReadToEndOfVideoStream;
        private volatile bool m_hasErrorOccured;
        private AutoResetEvent m_frameAvailableEvent = new AutoResetEvent(false);
        private AutoResetEvent m_videoSampleReadySyncEvent = new AutoResetEvent(false);
        private AutoResetEvent m_videoCompositionDoneEvent = new AutoResetEvent(false);
        private ManualResetEvent m_videoDecodingThreadReadyEvent = new ManualResetEvent(false);

        // audio thread
        private AudioBuffer m_audioBuffer;
        private ManualResetEvent m_audioDecodingThreadReadyEvent = new ManualResetEvent(false);

        private int m_runningThreadCount;
        private ManualResetEvent m_extractionThreadExitEvent = new ManualResetEvent(true);

        public MediaExtractorAndDecoder(int index, ThreadManager threadManager)
        {
            m_index = index;
            m_threadManager = threadManager;
        }

        public void SetDrawingParameters(ICanvasRenderer canvasRenderer)
        {
            m_canvasRenderer = canvasRenderer;
        }

        #region Source

        /// <summary>
        /// Opens the source and reads its first video and audio tracks; false when it cannot be
        /// opened or has no video.
        /// </summary>
        public bool Create(string sourcePath)
        {
            m_sourcePath = sourcePath;
            MediaExtractor extractor = null;
            try
            {
                extractor = AndroidComponentsFactory.CreateMediaExtractorFor(sourcePath);
                for (int i = 0; i < extractor.TrackCount; i++)
                {
                    MediaFormat format = extractor.GetTrackFormat(i);
                    string mime = format.GetString(MediaFormat.KeyMime);
                    if (m_videoTrackIndex < 0 && mime.StartsWith("video/"))
                    {
                        m_videoTrackIndex = i;
                        m_videoFormat = format;
                    }
                    else if (m_audioTrackIndex < 0 && mime.StartsWith("audio/"))
                    {
                        m_audioTrackIndex = i;
                        m_audioFormat = format;
                    }
                }
            }
            catch (Exception e)
            {
                Renmevik.Component.MonoDroidMedia.Util.Log("MediaExtractorAndDecoder.Create failed for {0}: {1}", sourcePath, e.Message);
                return false;
            }
            finally
            {
                if (extractor != null)
                {
                    extractor.Release();
                }
            }
            return m_videoTrackIndex >= 0;
        }

        public int VideoWidth
        {
            get { return m_videoFormat.GetInteger(MediaFormat.KeyWidth); }
        }

        public int VideoHeight
        {
            get { return m_videoFormat.GetInteger(MediaFormat.KeyHeight); }
        }

        /// <summary>
        /// The source's frame rate; 30 when it does not say.
        /// </summary>
        public double FrameRate
        {
            get { return m_videoFormat.ContainsKey(MediaFormat.KeyFrameRate) ? m_videoFormat.GetFloat(MediaFormat.KeyFrameRate) : 30.0; }
        }

        public long VideoDurationUs
        {
            get { return m_videoFormat.ContainsKey(MediaFormat.KeyDuration) ? m_videoFormat.GetLong(MediaFormat.KeyDuration) : 0; }
        }

        public bool HasAudio
        {
            get { return m_audioTrackIndex >= 0; }
        }

        public int AudioSampleRate
        {
            get { return m_audioFormat.GetInteger(MediaFormat.KeySampleRate); }
        }

        public int AudioChannelCount
        {
            get { return m_audioFormat.GetInteger(MediaFormat.KeyChannelCount); }
        }

        #endregion Source

        #region Threads

        /// <summary>
        /// Called on the composition thread with its EGL context current: makes the textures the
        /// frames and drawings go through, then starts the decoding threads.
        /// </summary>
        public void Start(int index, long cueInUs, long cueOutUs, long audioBufferDurationUs, int outputSampleRate, int outputChannelCount)
        {
            m_index = index;
            m_cueInUs = cueInUs;
            m_cueOutUs = cueOutUs;
            m_videoPositionUs = cueInUs;

            m_decodedFrame = new ExternalTextureSprite(this);

            m_drawingsProgram = new Texture2dColorProgram(false);

            m_extractionThreadExitEvent.Reset();
            m_runningThreadCount = HasAudio ? 2 : 1;

            var videoThread = new Thread(DoVideoDecoding);
            videoThread.Name = "VideoDecoding" + m_index;
            videoThread.Start();

            if (HasAudio)
            {
                int bytesPerSecond = outputSampleRate * outputChannelCount * 2;
                int size = (int)System.Math.Max(bytesPerSecond / 10, audioBufferDurationUs * bytesPerSecond / 1000000L);
                m_audioBuffer = new AudioBuffer(size, AudioSampleRate, AudioChannelCount, outputSampleRate, outputChannelCount);

                var audioThread = new Thread(DoAudioDecoding);
                audioThread.Name = "AudioDecoding" + m_index;
                audioThread.Start();
            }
        }

        public void WaitForVideoDecodingThreadReady()
        {
            m_videoDecodingThreadReadyEvent.WaitOne();
        }

        public void WaitForAudioDecodingThreadReady()
        {
            m_audioDecodingThreadReadyEvent.WaitOne();
        }

        public WaitHandle VideoSampleReadySyncEvent
        {
            get { return m_videoSampleReadySyncEvent; }
        }

        public WaitHandle ExtractionThreadExitEvent
        {
            get { return m_extractionThreadExitEvent; }
        }

        public bool HasReadToEndOfVideoStream()
        {
            return m_hasReadToEndOfVideoStream;
        }

        public bool HasErrorOccured()
        {
            return m_hasErrorOccured;
        }

        /// <summary>
        /// The source position (µs) of the next frame to compose.
        /// </summary>
        public void SetPosition(long positionUs)
        {
            m_videoPositionUs = positionUs;
        }

        public void SetVideoFinished()
        {
            m_isVideoFinished = true;
        }

        public void SignalVideoCompositionDone()
        {
            m_videoCompositionDoneEvent.Set();
        }

        public void SetAudioFinished()
        {
            if (m_audioBuffer != null)
            {
                m_audioBuffer.SetFinished();
            }
        }

        private void DoVideoDecoding()
        {
            MediaExtractor extractor = null;
            MediaCodec decoder = null;
            try
            {
                decoder = OpenTrack(m_videoTrackIndex, m_videoFormat, m_decodedFrame.DecoderSurface, out extractor);
                m_videoDecodingThreadReadyEvent.Set();

                var bufferInfo = new MediaCodec.BufferInfo();
                bool isInputDone = false;
                bool hasFrame = false;
                long framePositionUs = long.MinValue;

                while (!m_isVideoFinished && !m_threadManager.IsCancelRequested())
                {
                    // The frame shown stays until the wanted position passes it.
                    if (!(hasFrame && framePositionUs >= m_videoPositionUs) && !m_hasReadToEndOfVideoStream)
                    {
                        long renderedUs = DecodeUpTo(extractor, decoder, bufferInfo, m_videoPositionUs, ref isInputDone);
                        if (renderedUs != long.MinValue)
                        {
                            hasFrame = true;
                            framePositionUs = renderedUs;
                        }
                    }

                    m_videoSampleReadySyncEvent.Set();
                    m_videoCompositionDoneEvent.WaitOne();
                }
            }
            catch (Exception e)
            {
                m_hasErrorOccured = true;
                m_threadManager.HandleError(e);
                m_videoDecodingThreadReadyEvent.Set();
                m_videoSampleReadySyncEvent.Set();
            }
            finally
            {
                CloseTrack(decoder, extractor);
            }
        }

        /// <summary>
        /// Decodes until the first frame at or after positionUs (or the last one) is rendered to
        /// the texture; returns its time, or long.MinValue when the stream ended without one.
        /// </summary>
        private long DecodeUpTo(MediaExtractor extractor, MediaCodec decoder, MediaCodec.BufferInfo bufferInfo, long positionUs, ref bool isInputDone)
        {
            while (!m_threadManager.IsCancelRequested())
            {
                FeedDecoder(extractor, decoder, long.MaxValue, ref isInputDone);

                int outputIndex = decoder.DequeueOutputBuffer(bufferInfo, DecoderTimeoutUs);
                if (outputIndex < 0)
                {
                    continue;
                }
                bool isEndOfStream = (bufferInfo.Flags & MediaCodecBufferFlags.EndOfStream) != 0;
                bool render = bufferInfo.Size > 0 && (bufferInfo.PresentationTimeUs >= positionUs || isEndOfStream);
                long presentationTimeUs = bufferInfo.PresentationTimeUs;
                decoder.ReleaseOutputBuffer(outputIndex, render);
                if (isEndOfStream)
                {
                    m_hasReadToEndOfVideoStream = true;
                }
                if (render)
                {
                    if (!m_frameAvailableEvent.WaitOne(2500))
                    {
                        throw new Exception("MediaExtractorAndDecoder: frame wait timed out");
                    }
                    m_framePositionUs = presentationTimeUs;
                    m_isFrameToLatch = true;
                    return presentationTimeUs;
                }
                if (isEndOfStream)
                {
                    return long.MinValue;
                }
            }
            return long.MinValue;
        }

        private void DoAudioDecoding()
        {
            MediaExtractor extractor = null;
            MediaCodec decoder = null;
            try
            {
                decoder = OpenTrack(m_audioTrackIndex, m_audioFormat, null, out extractor);
                m_audioDecodingThreadReadyEvent.Set();

                var bufferInfo = new MediaCodec.BufferInfo();
                bool isInputDone = false;
                bool isOutputDone = false;
                int bytesPerFrame = 2 * AudioChannelCount;

                while (!isOutputDone && !m_threadManager.IsCancelRequested())
                {
                    FeedDecoder(extractor, decoder, m_cueOutUs, ref isInputDone);

                    int outputIndex = decoder.DequeueOutputBuffer(bufferInfo, DecoderTimeoutUs);
                    if (outputIndex < 0)
                    {
                        continue;
                    }
                    isOutputDone = (bufferInfo.Flags & MediaCodecBufferFlags.EndOfStream) != 0;

                    // Only the PCM from cue in to cue out goes on: a block starting before cue in
                    // loses its head, one passing cue out its tail.
                    int offset = bufferInfo.Offset;
                    int size2 = bufferInfo.Size;
                    long startUs = bufferInfo.PresentationTimeUs;
                    if (startUs < m_cueInUs)
                    {
                        int skip = (int)((m_cueInUs - startUs) * AudioSampleRate / 1000000L) * bytesPerFrame;
                        skip = System.Math.Min(skip, size2);
                        offset += skip;
                        size2 -= skip;
                        startUs = m_cueInUs;
                    }
                    long endUs = startUs + (long)(size2 / bytesPerFrame) * 1000000L / AudioSampleRate;
                    if (endUs > m_cueOutUs)
                    {
                        int keep = (int)(System.Math.Max(0, m_cueOutUs - startUs) * AudioSampleRate / 1000000L) * bytesPerFrame;
                        size2 = System.Math.Min(size2, keep);
                        isOutputDone = true;
                    }
                    if (size2 > 0)
                    {
                        ByteBuffer output = decoder.GetOutputBuffer(outputIndex);
                        if (!m_audioBuffer.TryWrite(output, offset, size2, AudioWriteRetryMs))
                        {
                            // the composition stopped reading
                            isOutputDone = true;
                        }
                    }
                    decoder.ReleaseOutputBuffer(outputIndex, false);
                }
            }
            catch (Exception e)
            {
                m_hasErrorOccured = true;
                m_threadManager.HandleError(e);
                m_audioDecodingThreadReadyEvent.Set();
            }
            finally
            {
                m_audioBuffer.SetEndOfStream();
                CloseTrack(decoder, extractor);
            }
        }

        /// <summary>
        /// Tells the video thread the decoded frame reached the texture.
        /// </summary>
        public void OnFrameAvailable(SurfaceTexture surfaceTexture)
        {
            m_frameAvailableEvent.Set();
        }

        /// <summary>
        /// Gives the decoder the next sample, or the end of the stream once the extractor has no
        /// more or the sample is past lastUs.
        /// </summary>
        private void FeedDecoder(MediaExtractor extractor, MediaCodec decoder, long lastUs, ref bool isInputDone)
        {
            if (isInputDone)
            {
                return;
            }
            int inputIndex = decoder.DequeueInputBuffer(DecoderTimeoutUs);
            if (inputIndex < 0)
            {
                return;
            }
            int size = extractor.ReadSampleData(decoder.GetInputBuffer(inputIndex), 0);
            if (size < 0 || extractor.SampleTime > lastUs)
            {
                decoder.QueueInputBuffer(inputIndex, 0, 0, 0, MediaCodecBufferFlags.EndOfStream);
                isInputDone = true;
            }
            else
            {
                decoder.QueueInputBuffer(inputIndex, 0, size, extractor.SampleTime, MediaCodecBufferFlags.None);
                extractor.Advance();
            }
        }

        /// <summary>
        /// A decoder of the track, fed by an extractor of its own placed at cue in.
        /// </summary>
        private MediaCodec OpenTrack(int trackIndex, MediaFormat format, Android.Views.Surface surface, out MediaExtractor extractor)
        {
            extractor = AndroidComponentsFactory.CreateMediaExtractorFor(m_sourcePath);
            extractor.SelectTrack(trackIndex);
            extractor.SeekTo(m_cueInUs, MediaExtractorSeekTo.PreviousSync);

            MediaCodec decoder = MediaCodec.CreateDecoderByType(format.GetString(MediaFormat.KeyMime));
            decoder.Configure(format, surface, null, 0);
            decoder.Start();
            return decoder;
        }

        /// <summary>
        /// Releases a decoding thread's decoder and extractor; the last thread out sets
        /// ExtractionThreadExitEvent.
        /// </summary>
        private void CloseTrack(MediaCodec decoder, MediaExtractor extractor)
        {
            if (decoder != null)
            {
                decoder.Stop();
                decoder.Release();
            }
            if (extractor != null)
            {
                extractor.Release();
            }
            if (Interlocked.Decrement(ref m_runningThreadCount) == 0)
            {
                m_extractionThreadExitEvent.Set();
            }
        }

        #endregion Threads

        #region Composition

        /// <summary>
        /// On the composition thread: draws the source's current frame where its video goes in the
        /// output, then the track's drawings over its part. The first source clears the frame.
        /// </summary>
        public void Draw(bool isFirst)
        {
            Rect2 fullImage = m_canvasRenderer.GetFullImageSize();
            var clipSpace = new Rect2(new Vector2(-1, 1), new Vector2(1, -1));

            if (isFirst)
            {
                GLES20.GlViewport(0, 0, (int)fullImage.Width, (int)fullImage.Height);
                GLES20.GlClearColor(0f, 0f, 0f, 1f);
                GLES20.GlClear(GLES20.GlColorBufferBit);
            }

            if (m_isFrameToLatch)
            {
                m_decodedFrame.LatchFrame();
                m_isFrameToLatch = false;
            }

            // The video's rectangle in its frame, to output pixels, to clip space.
            Rect2 viewPort = m_canvasRenderer.GetViewPort(m_index);
            Rect2 videoRect = m_canvasRenderer.GetVideoDestRect(m_index).Transform(m_canvasRenderer.GetVideoFrameViewBox(m_index), viewPort);
            m_decodedFrame.Draw(videoRect.Transform(fullImage, clipSpace), m_identityMatrix, false);

            DrawDrawings(viewPort, fullImage, clipSpace);
        }

        private void DrawDrawings(Rect2 viewPort, Rect2 fullImage, Rect2 clipSpace)
        {
            int width = (int)System.Math.Round(viewPort.Width);
            int height = (int)System.Math.Round(viewPort.Height);
            if (width <= 0 || height <= 0)
            {
                return;
            }

            Bitmap bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            // the output time of the frame, in 100 ns units
            long positionInTrack = (m_framePositionUs - m_cueInUs) * 10;
            m_canvasRenderer.DrawDrawings(m_index, canvas, new Rect2(0, 0, width, height), m_canvasRenderer.GetViewBox(m_index), positionInTrack);

            if (m_drawingsTextureId < 0)
            {
                m_drawingsTextureId = GlUtil.createTexture(GLES20.GlTexture2d, GLES20.GlLinear, GLES20.GlLinear);
                m_drawingsQuad = new GlQuadList2d(m_drawingsTextureId);
            }
            GLES20.GlBindTexture(GLES20.GlTexture2d, m_drawingsTextureId);
            GLUtils.TexImage2D(GLES20.GlTexture2d, 0, bitmap, 0);
            bitmap.Recycle();

            m_drawingsQuad.UpdateBuffers(viewPort.Transform(fullImage, clipSpace), new Rect2(0, 0, 1, 1));
            m_drawingsQuad.Draw(m_drawingsProgram, m_identityMatrix);
        }

        #endregion Composition

        #region Audio

        public void ReadAudioSamples(byte[] buffer, int count, out bool isEndOfStream)
        {
            m_audioBuffer.Read(buffer, count, out isEndOfStream);
        }

        /// <summary>
        /// Reads count bytes, retrying every retryIntervalMs; noChangeDetected reports the
        /// composition is cancelled or failed, so no more audio will come.
        /// </summary>
        public bool TryReadAudioSamples(byte[] buffer, int count, int retryIntervalMs, out bool isEndOfStream, out bool noChangeDetected)
        {
            return m_audioBuffer.TryRead(buffer, count, retryIntervalMs, out isEndOfStream, out noChangeDetected,
                () => m_threadManager.IsCancelRequested());
        }

        #endregion Audio

        /// <summary>
        /// Releases what the composition thread made; the decoding threads release their own.
        /// </summary>
        public void Destroy()
        {
            if (m_decodedFrame != null)
            {
                m_decodedFrame.Release();
                m_decodedFrame = null;
            }
            if (m_drawingsProgram != null)
            {
                if (m_drawingsTextureId >= 0)
                {
                    GlUtil.deleteTexture(m_drawingsTextureId);
                    m_drawingsTextureId = -1;
                }
                m_drawingsProgram.release();
                m_drawingsProgram = null;
            }
        }
    }
}
