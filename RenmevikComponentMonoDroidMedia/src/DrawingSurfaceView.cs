/*
 * Wraps an Android SurfaceView as a transparent drawing layer over media; callers lock its canvas,
 * draw, then unlock and post.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Renmevik.Component.MonoDroidMedia
{
    public class DrawingSurfaceView : IDrawingView
    {
        SurfaceView m_surfaceView;

        public DrawingSurfaceView(Context context)
        {
            m_surfaceView = new SurfaceView(context);
            // Media-overlay Z-order puts this surface above another SurfaceView such as a video
            // surface; FixZOrder applies it again.
            m_surfaceView.SetZOrderMediaOverlay(true);
            var holder = m_surfaceView.Holder;

            holder.SetFormat(Format.Transparent);
        }

        public View View
        {
            get
            {
                return m_surfaceView;
            }
        }

        public void FixZOrder()
        {
            m_surfaceView.SetZOrderMediaOverlay(true);
        }

        public Canvas LockCanvas()
        {
            Canvas canvas = m_surfaceView.Holder.LockCanvas();
            return canvas;
        }

        public void UnlockCanvasAndPost(Canvas canvas)
        {
            m_surfaceView.Holder.UnlockCanvasAndPost(canvas);
            // PostInvalidate asks for a redraw and may be called from any thread.
            m_surfaceView.PostInvalidate();
        }

        public void Destroy()
        {
            // Only the reference is dropped, so any later call throws.
            m_surfaceView = null;
        }
    }
}
