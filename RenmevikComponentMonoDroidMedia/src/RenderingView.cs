/*
 * Callback contracts for rendering views: a per-frame call with the frame time in nanoseconds, and
 * surface holder notices for creation, changes to format and size, and destruction.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Content;
    using Android.Graphics;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    public interface IChoreographerCallback
    {
        void DoFrame(long frameTimeNanos);
    }

    public interface IInternalSurfaceHolderCallback
    {
        void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }
}
