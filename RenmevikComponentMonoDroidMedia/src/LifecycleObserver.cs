/*
 * Relays process-wide foreground and background transitions to a callback. The constructor
 * registers with ProcessLifecycleOwner's lifecycle, and the two exported methods forward its
 * resume and pause events. Destroy unregisters and drops the callback.
 */
using System;
using Android.Views;
using Android.Graphics;
using AndroidX.Lifecycle;
using Java.Interop;
using Java.Lang;
using static AndroidX.Lifecycle.Lifecycle.State;
using static AndroidX.Lifecycle.Lifecycle.Event;

namespace Renmevik.Component.MonoDroidMedia
{
    public class LifecycleObserver : Java.Lang.Object, ILifecycleObserver
    {
        private ILifecycleCallback? m_callback;
        public LifecycleObserver(ILifecycleCallback callback)
        {
            m_callback = callback;
            ILifecycleOwner owner = ProcessLifecycleOwner.Get();
            owner.Lifecycle.AddObserver(this);
        }

        public void Destroy()
        {
            ILifecycleOwner owner = ProcessLifecycleOwner.Get();
            owner.Lifecycle.RemoveObserver(this);
            m_callback = null;
        }

        /// <summary>
        /// Export exposes the method to Java, where the OnResume lifecycle annotation makes it the
        /// handler for the process-level resume event.
        /// </summary>
        [Export]
        [Lifecycle.Event.OnResume]
        public void OnAppResume()
        {
            m_callback?.OnResume();
        }

        /// <summary>
        /// This receives the process-level pause event, which ProcessLifecycleOwner sends after the
        /// app's activities have paused.
        /// </summary>
        [Export]
        [Lifecycle.Event.OnPause]
        public void OnAppPause()
        {
            m_callback?.OnPause();
        }

    }
}
