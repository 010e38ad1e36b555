namespace Renmevik.Component.MonoDroidMedia.Implementations.AndroidComponents
{
    using Android.Graphics;
    using Android.Opengl;
    using Android.Views;
    using Renmevik.Math;
    using Java.Lang;

    /// <summary>
    /// Raised when the output surface has a new frame.
    /// </summary>
    internal delegate void OutputSurfaceFrameAvailableHandler(OutputSurface outputSurface);
}

namespace Renmevik.Component.MonoDroidMedia.Implementations.AndroidComponents
{
    using System.Threading;
    using Java.Lang;
    using Android.Graphics;
    using Android.Opengl;
    using Android.Views;
    using Renmevik.Component.MonoDroidMedia.Classic;
    using Renmevik.Component.MonoDroidMedia.Glx;
    using Renmevik.Math;

    /// <summary>
    /// A decoder's output surface off screen: the decoder renders into a Surface over an
    /// external texture, AwaitNewImage latches the frame, DrawImage draws it on an off-screen
    /// EGL surface of the given size and CreateBitmap reads that back. Made, used and released on
    /// one thread (its EGL context is current there).
    /// </summary>
    internal class OutputSurface : IFrameAvailableCallback
    {
        private const int FrameWaitTimeoutMs = 2500;

        private int m_width;
        private int m_height;
        private EglCore m_eglCore;
        private EGLSurface m_eglSurface;
        private ExternalTextureSprite m_decodedFrame;
        private Rect2 m_clipSpace = new Rect2(new Vector2(-1, 1), new Vector2(1, -1));
        private float[] m_mvpMatrix = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        private object m_frameSyncObject = new object();
        private bool m_frameAvailable;

        public event OutputSurfaceFrameAvailableHandler FrameAvailable;

        public OutputSurface(int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new IllegalArgumentException("OutputSurface: invalid size " + width + "x" + height);
            }
            m_width = width;
            m_height = height;

            m_eglCore = new EglCore(null, 0);
            m_eglSurface = m_eglCore.createOffscreenSurface(width, height);
            m_eglCore.makeCurrent(m_eglSurface);

            m_decodedFrame = new ExternalTextureSprite(this);
        }

        public Surface GetSurface()
        {
            return m_decodedFrame.DecoderSurface;
        }

        /// <summary>
        /// Waits (2.5 s at most) for the decoder's next frame and latches it into the texture.
        /// </summary>
        public void AwaitNewImage()
        {
            lock (m_frameSyncObject)
            {
                while (!m_frameAvailable)
                {
                    if (!Monitor.Wait(m_frameSyncObject, FrameWaitTimeoutMs))
                    {
                        throw new RuntimeException("OutputSurface: frame wait timed out");
                    }
                }
                m_frameAvailable = false;
            }
            m_decodedFrame.LatchFrame();
        }

        /// <summary>
        /// Draws the latched frame over the whole surface; invert turns it upside down, so that
        /// GL's bottom-up rows read back as a top-down bitmap.
        /// </summary>
        public void DrawImage(bool invert)
        {
            GLES20.GlViewport(0, 0, m_width, m_height);
            GLES20.GlClearColor(0f, 0f, 0f, 1f);
            GLES20.GlClear(GLES20.GlColorBufferBit);
            // the whole viewport, the texture's top row at the top (GL's y points up)
            m_decodedFrame.Draw(m_clipSpace, m_mvpMatrix, invert);
        }

        /// <summary>
        /// The surface's pixels as an ARGB_8888 bitmap.
        /// </summary>
        public Bitmap CreateBitmap()
        {
            Java.Nio.ByteBuffer pixelBuffer = Java.Nio.ByteBuffer.AllocateDirect(m_width * m_height * 4);
            pixelBuffer.Order(Java.Nio.ByteOrder.LittleEndian);
            GLES20.GlReadPixels(0, 0, m_width, m_height, GLES20.GlRgba, GLES20.GlUnsignedByte, pixelBuffer);
            pixelBuffer.Rewind();

            Bitmap bitmap = Bitmap.CreateBitmap(m_width, m_height, Bitmap.Config.Argb8888);
            bitmap.CopyPixelsFromBuffer(pixelBuffer);
            return bitmap;
        }

        public void Release()
        {
            if (m_decodedFrame != null)
            {
                m_decodedFrame.Release();
                m_decodedFrame = null;
            }
            if (m_eglCore != null)
            {
                m_eglCore.makeNothingCurrent();
                m_eglCore.releaseSurface(m_eglSurface);
                m_eglCore.release();
                m_eglCore = null;
            }
        }

        /// <summary>
        /// Called on the looper of the thread that made the surface texture.
        /// </summary>
        public void OnFrameAvailable(SurfaceTexture surfaceTexture)
        {
            lock (m_frameSyncObject)
            {
                m_frameAvailable = true;
                Monitor.PulseAll(m_frameSyncObject);
            }
            if (FrameAvailable != null)
            {
                FrameAvailable(this);
            }
        }
    }
}
