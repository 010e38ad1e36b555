namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Android.Opengl;
    using Android.Views;

    /// <summary>
    /// An EGL window surface of an EglCore over an Android Surface (the display's, or a video
    /// encoder's input). release frees the EGL surface, and the Surface too when releaseSurface
    /// was given.
    /// </summary>
    public class WindowSurface
    {
        #region Private members

        EglCore m_eglCore;
        EGLSurface m_eglSurface = EGL14.EglNoSurface;
        Surface m_surface;
        bool m_releaseSurface;

        #endregion Private members

        #region Constructor

        public WindowSurface(EglCore eglCore, Surface surface, bool releaseSurface)
        {
            m_eglCore = eglCore;
            m_eglSurface = eglCore.createWindowSurface(surface);
            m_surface = surface;
            m_releaseSurface = releaseSurface;
        }

        #endregion Constructor

        #region Public methods

        public void release()
        {
            if (m_eglSurface != EGL14.EglNoSurface)
            {
                m_eglCore.releaseSurface(m_eglSurface);
                m_eglSurface = EGL14.EglNoSurface;
            }

            if (m_surface != null && m_releaseSurface)
                m_surface.Release();
            m_surface = null;
        }

        public void makeCurrent()
        {
            m_eglCore.makeCurrent(m_eglSurface);
        }

        public bool swapBuffers()
        {
            return m_eglCore.swapBuffers(m_eglSurface);
        }

        /// <summary>The time of the next frame posted, in nanoseconds.</summary>
        public void setPresentationTime(long nsecs)
        {
            m_eglCore.setPresentationTime(m_eglSurface, nsecs);
        }

        #endregion Public methods
    }
}
