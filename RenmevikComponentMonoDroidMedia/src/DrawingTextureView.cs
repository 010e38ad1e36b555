/*
 * Wraps an Android TextureView as a non-opaque drawing layer whose canvas callers lock, draw on,
 * then unlock and post.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Renmevik.Component.MonoDroidMedia
{
    public class DrawingTextureView : IDrawingView
    {
        TextureView m_textureView;

        public DrawingTextureView(Context context)
        {
            m_textureView = new TextureView(context);
            m_textureView.SetOpaque(false);
        }

        public View View
        {
            get
            {
                return m_textureView;
            }
        }

        /// <summary>
        /// Nothing to do here: a TextureView is drawn in view-hierarchy order, so it has no
        /// separate surface layer to reorder.
        /// </summary>
        public void FixZOrder()
        {
            
        }

        public Canvas LockCanvas()
        {
            Canvas canvas = m_textureView.LockCanvas();
            return canvas;
        }

        public void UnlockCanvasAndPost(Canvas canvas)
        {
            m_textureView.UnlockCanvasAndPost(canvas);
        }

        public void Destroy()
        {
            // Only the reference is dropped, so any later call throws.
            m_textureView = null;
        }
    }
}
