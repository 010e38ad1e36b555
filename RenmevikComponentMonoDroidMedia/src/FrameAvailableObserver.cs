/*
 * Forwards a SurfaceTexture's new-frame notifications to a callback. The constructor registers
 * this object as the texture's listener and OnFrameAvailable hands the texture on. Destroy
 * unregisters the listener and drops both references, so no further frames reach the callback.
 */
using System;
using Android.Graphics;

namespace Renmevik.Component.MonoDroidMedia
{
    public class FrameAvailableObserver : Java.Lang.Object, Android.Graphics.SurfaceTexture.IOnFrameAvailableListener
    {
        private IFrameAvailableCallback? m_callback;
        private SurfaceTexture? m_surfaceTexture;

        public FrameAvailableObserver(IFrameAvailableCallback callback, SurfaceTexture surfaceTexture)
        {
            m_callback = callback;
            m_surfaceTexture = surfaceTexture;
            m_surfaceTexture.SetOnFrameAvailableListener(this);
        }

        public void Destroy()
        {
            // The texture's listener is cleared first, so the texture no longer calls this object.
            m_surfaceTexture.SetOnFrameAvailableListener(null);
            m_surfaceTexture = null;
            m_callback = null;
        }

        public void OnFrameAvailable(SurfaceTexture surfaceTexture)
        {
            m_callback?.OnFrameAvailable(surfaceTexture);
        }

    }
}
