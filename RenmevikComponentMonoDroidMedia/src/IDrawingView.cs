/*
 * Wraps an Android view for canvas drawing: lock a canvas, draw, then unlock and post it; it can
 * also fix z-order and be torn down.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Graphics;
    using Android.Views;

    public interface IDrawingView
    {
        void FixZOrder();
        View View { get; }
        Canvas LockCanvas();
        void UnlockCanvasAndPost(Canvas canvas);
        void Destroy();
    }
}
