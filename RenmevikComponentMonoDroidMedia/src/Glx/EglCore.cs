namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Android.Opengl;
    using Renmevik.Component.Media;

    /// <summary>
    /// The EGL display and context that the render thread draws with: an OpenGL ES 3 context when
    /// FLAG_TRY_GLES3 is given and the device offers one, else OpenGL ES 2; FLAG_RECORDABLE asks
    /// for a configuration whose surfaces a video encoder can take. Its window surfaces are made
    /// current, swapped and time-stamped through it. All calls belong to the thread that made it.
    /// </summary>
    public class EglCore
    {
        #region Constants

        /// <summary>The surfaces must be recordable by a video encoder.</summary>
        public const int FLAG_RECORDABLE = 0x01;
        /// <summary>Try an OpenGL ES 3 context first.</summary>
        public const int FLAG_TRY_GLES3 = 0x02;

        const int EGL_RECORDABLE_ANDROID = 0x3142;

        #endregion Constants

        #region Private members

        EGLDisplay m_eglDisplay = EGL14.EglNoDisplay;
        EGLContext m_eglContext = EGL14.EglNoContext;
        EGLConfig m_eglConfig;
        int m_glVersion = -1;

        #endregion Private members

        #region Constructor

        public EglCore(EGLContext sharedContext, int flags)
        {
            if (sharedContext == null)
                sharedContext = EGL14.EglNoContext;

            m_eglDisplay = EGL14.EglGetDisplay(EGL14.EglDefaultDisplay);
            if (m_eglDisplay == EGL14.EglNoDisplay)
                throw new MediaComponentException("EglCore: unable to get EGL14 display");

            int[] version = new int[2];
            if (!EGL14.EglInitialize(m_eglDisplay, version, 0, version, 1))
            {
                m_eglDisplay = EGL14.EglNoDisplay;
                throw new MediaComponentException("EglCore: unable to initialize EGL14");
            }

            if ((flags & FLAG_TRY_GLES3) != 0)
            {
                EGLConfig config = GetConfig(flags, 3);
                if (config != null)
                {
                    EGLContext context = EGL14.EglCreateContext(m_eglDisplay, config, sharedContext, new int[] { EGL14.EglContextClientVersion, 3, EGL14.EglNone }, 0);
                    if (EGL14.EglGetError() == EGL14.EglSuccess)
                    {
                        m_eglConfig = config;
                        m_eglContext = context;
                        m_glVersion = 3;
                    }
                }
            }

            // OpenGL ES 2 when 3 was not asked for or not available.
            if (m_eglContext == EGL14.EglNoContext)
            {
                EGLConfig config = GetConfig(flags, 2);
                if (config == null)
                    throw new MediaComponentException("EglCore: unable to find a suitable EGLConfig");

                EGLContext context = EGL14.EglCreateContext(m_eglDisplay, config, sharedContext, new int[] { EGL14.EglContextClientVersion, 2, EGL14.EglNone }, 0);
                CheckEglError("eglCreateContext");
                m_eglConfig = config;
                m_eglContext = context;
                m_glVersion = 2;
            }
        }

        #endregion Constructor

        #region Public methods

        /// <summary>The OpenGL ES version of the context (2 or 3).</summary>
        public int getGlVersion()
        {
            return m_glVersion;
        }

        /// <summary>
        /// Frees the context and the display. The window surfaces must be released first.
        /// </summary>
        public void release()
        {
            if (m_eglDisplay != EGL14.EglNoDisplay)
            {
                EGL14.EglMakeCurrent(m_eglDisplay, EGL14.EglNoSurface, EGL14.EglNoSurface, EGL14.EglNoContext);
                EGL14.EglDestroyContext(m_eglDisplay, m_eglContext);
                EGL14.EglReleaseThread();
                EGL14.EglTerminate(m_eglDisplay);
            }

            m_eglDisplay = EGL14.EglNoDisplay;
            m_eglContext = EGL14.EglNoContext;
            m_eglConfig = null;
        }

        /// <summary>Makes a window surface for the given Surface or SurfaceTexture.</summary>
        public EGLSurface createWindowSurface(Java.Lang.Object surface)
        {
            EGLSurface eglSurface = EGL14.EglCreateWindowSurface(m_eglDisplay, m_eglConfig, surface, new int[] { EGL14.EglNone }, 0);
            CheckEglError("eglCreateWindowSurface");
            if (eglSurface == null)
                throw new MediaComponentException("EglCore.createWindowSurface: surface was null");
            return eglSurface;
        }

        /// <summary>Makes an off-screen (pbuffer) surface of the given size.</summary>
        public EGLSurface createOffscreenSurface(int width, int height)
        {
            int[] surfaceAttribs = { EGL14.EglWidth, width, EGL14.EglHeight, height, EGL14.EglNone };
            EGLSurface eglSurface = EGL14.EglCreatePbufferSurface(m_eglDisplay, m_eglConfig, surfaceAttribs, 0);
            CheckEglError("eglCreatePbufferSurface");
            if (eglSurface == null)
                throw new MediaComponentException("EglCore.createOffscreenSurface: surface was null");
            return eglSurface;
        }

        public void releaseSurface(EGLSurface eglSurface)
        {
            EGL14.EglDestroySurface(m_eglDisplay, eglSurface);
        }

        /// <summary>Draws and reads through the given surface from now on.</summary>
        public void makeCurrent(EGLSurface eglSurface)
        {
            if (!EGL14.EglMakeCurrent(m_eglDisplay, eglSurface, eglSurface, m_eglContext))
                throw new MediaComponentException("EglCore.makeCurrent failed");
        }

        /// <summary>Leaves no surface and no context current on this thread.</summary>
        public void makeNothingCurrent()
        {
            if (!EGL14.EglMakeCurrent(m_eglDisplay, EGL14.EglNoSurface, EGL14.EglNoSurface, EGL14.EglNoContext))
                throw new MediaComponentException("EglCore.makeNothingCurrent failed");
        }

        /// <summary>Posts what was drawn on the surface; false when it failed.</summary>
        public bool swapBuffers(EGLSurface eglSurface)
        {
            return EGL14.EglSwapBuffers(m_eglDisplay, eglSurface);
        }

        /// <summary>Stamps the next frame posted on the surface (in nanoseconds), for the encoder.</summary>
        public void setPresentationTime(EGLSurface eglSurface, long nsecs)
        {
            EGLExt.EglPresentationTimeANDROID(m_eglDisplay, eglSurface, nsecs);
        }

        #endregion Public methods

        #region Private methods

        EGLConfig GetConfig(int flags, int version)
        {
            int renderableType = version >= 3 ? EGL14.EglOpenglEs2Bit | EGLExt.EglOpenglEs3BitKhr : EGL14.EglOpenglEs2Bit;

            // RGBA 8888; the recordable attribute goes in the place kept for it at the end.
            int[] attribList = {
                EGL14.EglRedSize, 8,
                EGL14.EglGreenSize, 8,
                EGL14.EglBlueSize, 8,
                EGL14.EglAlphaSize, 8,
                EGL14.EglRenderableType, renderableType,
                EGL14.EglNone, 0,
                EGL14.EglNone
            };
            if ((flags & FLAG_RECORDABLE) != 0)
            {
                attribList[attribList.Length - 3] = EGL_RECORDABLE_ANDROID;
                attribList[attribList.Length - 2] = 1;
            }

            EGLConfig[] configs = new EGLConfig[1];
            int[] numConfigs = new int[1];
            if (!EGL14.EglChooseConfig(m_eglDisplay, attribList, 0, configs, 0, configs.Length, numConfigs, 0) || numConfigs[0] == 0)
                return null;

            return configs[0];
        }

        void CheckEglError(string msg)
        {
            int error = EGL14.EglGetError();
            if (error != EGL14.EglSuccess)
                throw new MediaComponentException(msg + ": EGL error: 0x" + error.ToString("x"));
        }

        #endregion Private methods
    }
}
