/*
 * Adapts Android's surface holder callbacks to an internal callback interface. The constructor
 * stores the target, each of the three callbacks forwards its arguments unchanged, and Destroy
 * drops the reference. Deriving from Java.Lang.Object lets the Android runtime call it as a Java
 * interface implementation.
 */
using System;
using Renmevik.Component.Media;
using Android;
using Android.App;
using Android.Net;
using Android.Views;
using Android.Widget;
using Android.Content;

namespace Renmevik.Component.MonoDroidMedia
{
    public class SurfaceHolderCallback : Java.Lang.Object, ISurfaceHolderCallback
    {
        private IInternalSurfaceHolderCallback m_callback;

        public SurfaceHolderCallback(IInternalSurfaceHolderCallback callback)
        {
            m_callback = callback;
        }

        public void Destroy()
        {
            m_callback = null;
        }

        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height)
        {
            m_callback.SurfaceChanged(holder, format, width, height);
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            m_callback.SurfaceCreated(holder);
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            m_callback.SurfaceDestroyed(holder);
        }
    }
}
