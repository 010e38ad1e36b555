/*
 * Drives a per-frame callback from the Android Choreographer. Resume posts this object for the
 * next frame, and each DoFrame posts it again before forwarding the frame time, so frames keep
 * arriving until Pause or Destroy removes the pending post.
 */
using System;
using Android.Views;
using static Android.Views.Choreographer;

namespace Renmevik.Component.MonoDroidMedia
{
    public class ChoreographerObserver : Java.Lang.Object, Android.Views.Choreographer.IFrameCallback
    {
        private IChoreographerCallback? m_callback;
        private bool m_running;

        public ChoreographerObserver(IChoreographerCallback callback)
        {
            m_callback = callback;
            m_running = false;
        }

        public void Destroy()
        {
            m_callback = null;
            Android.Views.Choreographer.Instance.RemoveFrameCallback(this);
        }

        public void DoFrame(long frameTimeNanos)
        {
            // A posted frame callback runs only once, so re-posting here, ahead of the forward,
            // keeps the loop going on every frame.
            Android.Views.Choreographer.Instance.PostFrameCallback(this);
            m_callback?.DoFrame(frameTimeNanos);
        }

        public void Resume()
        {
            m_running = true;
            Android.Views.Choreographer.Instance.PostFrameCallback(this);
        }

        public void Pause()
        {
            m_running = false;
            Android.Views.Choreographer.Instance.RemoveFrameCallback(this);
        }

    }
}
