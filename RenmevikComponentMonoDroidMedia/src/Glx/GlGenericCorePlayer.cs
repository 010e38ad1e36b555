namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System;
    using Renmevik.Common;
    using Renmevik.Component.Media;
    using Renmevik.Component.MediaCore;

    /// <summary>
    /// The core player of the OpenGL surface type: its drawing device (also its visual object
    /// factory) is a GlDrawingDevice drawn by a GlRenderer, whose render thread asks for each
    /// frame (GlFillBuffer). A frame draws the document under the document lock on the render
    /// thread; the timeline objects are brought to the frame's position on the UI thread, one
    /// update pending at most.
    /// </summary>
    public class GlGenericCorePlayer : GenericCorePlayerBase, IGlFillBufferCallback
    {
        private GlDrawingDevice m_glDrawingDevice;
        private GlRenderer m_glRenderer;
        private bool m_isEngineRunning;
        private int m_isUpdatePending;

        public GlGenericCorePlayer(ITimelineObjectFactory timelineObjectFactory, ICompositionView compositionView,
            IPlatformVideoCapabilities platformVideoCapabilities, IFrameRendererProvider frameRendererProvider)
        {
            m_glDrawingDevice = new GlDrawingDevice(compositionView);
            m_glRenderer = new GlRenderer(m_glDrawingDevice, compositionView, this, frameRendererProvider);
            Init(timelineObjectFactory, m_glDrawingDevice, m_glDrawingDevice, platformVideoCapabilities);
        }

        protected override void DisposeDerived()
        {
            base.DisposeDerived();

            m_glRenderer.Dispose();
            m_glRenderer = null;
            m_glDrawingDevice.Dispose();
            m_glDrawingDevice = null;
        }

        public override bool HasTimedRenderLoop
        {
            get { return true; }
        }

        public override bool IsEngineRunning
        {
            get { return m_isEngineRunning; }
        }

        public override void StartEngine()
        {
            if (m_isEngineRunning)
            {
                return;
            }
            m_isEngineRunning = true;
            m_glRenderer.StartRenderThread();
        }

        /// <summary>
        /// The render loop ends asynchronously; it releases the GL objects of the visual objects
        /// disposed meanwhile as it exits.
        /// </summary>
        public override void StopEngine()
        {
            if (!m_isEngineRunning)
            {
                return;
            }
            m_isEngineRunning = false;
            m_glRenderer.StopRenderThread();
        }

        public override void StopEngine2()
        {
            StopEngine();
        }

        public override void LockDocument(Renmevik.Model.Drawing.IObjectBase obj)
        {
            m_glRenderer.LockDocument(obj);
        }

        public override void UnlockDocument(Renmevik.Model.Drawing.IObjectBase obj)
        {
            m_glRenderer.UnlockDocument(obj);
        }

        #region IGlFillBufferCallback

        public void GlFillBuffer()
        {
            if (System.Threading.Interlocked.Exchange(ref m_isUpdatePending, 1) == 0)
            {
                ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_isUpdatePending = 0;
                    if (m_isEngineRunning)
                    {
                        Update();
                    }
                }));
            }

            LockDocument(null);
            try
            {
                FillBuffer();
            }
            finally
            {
                UnlockDocument(null);
            }
        }

        #endregion IGlFillBufferCallback
    }
}
