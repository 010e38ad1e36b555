namespace Renmevik.Component.MonoDroidMedia.VideoComposition
{
    using Android.Opengl;
    using Renmevik.Component.MonoDroidMedia.Glx;

    /// <summary>
    /// An encoder's input surface as an EGL window surface of a recordable context: what is drawn
    /// after MakeCurrent goes to the encoder on SwapBuffers, stamped with SetPresentationTime.
    /// </summary>
    public class InputSurface
    {
        private EglCore m_eglCore;
        private EGLSurface m_eglSurface;
        private Android.Views.Surface m_surface;

        public InputSurface(Android.Views.Surface surface)
        {
            if (surface == null)
            {
                throw new Java.Lang.NullPointerException("InputSurface: surface == null");
            }
            m_surface = surface;
            m_eglCore = new EglCore(null, EglCore.FLAG_RECORDABLE);
            m_eglSurface = m_eglCore.createWindowSurface(surface);
        }

        public void MakeCurrent()
        {
            m_eglCore.makeCurrent(m_eglSurface);
        }

        public bool SwapBuffers()
        {
            return m_eglCore.swapBuffers(m_eglSurface);
        }

        /// <param name="nsecs">the frame's time in nanoseconds</param>
        public void SetPresentationTime(long nsecs)
        {
            m_eglCore.setPresentationTime(m_eglSurface, nsecs);
        }

        public Android.Views.Surface Surface
        {
            get { return m_surface; }
        }

        /// <summary>
        /// Destroys the EGL surface and context and releases the encoder's surface.
        /// </summary>
        public void Release()
        {
            if (m_eglCore != null)
            {
                m_eglCore.makeNothingCurrent();
                m_eglCore.releaseSurface(m_eglSurface);
                m_eglCore.release();
                m_eglCore = null;
            }
            if (m_surface != null)
            {
                m_surface.Release();
                m_surface = null;
            }
        }
    }
}
