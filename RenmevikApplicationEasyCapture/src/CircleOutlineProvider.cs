using Android.Graphics;
using Android.Views;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Apply Circular Clip to View
    /// The outline of a view can be used to generate drop shadows, as well as to define the shape
    /// used to provide content clipping on the contents of the view.
    /// This method accomplishes the task with a simply ViewOutlineProvider applied to the target view
    /// </summary>
    public class CircleOutlineProvider: ViewOutlineProvider
    {
        /// <inheritdoc></inheritdoc>
        public override void GetOutline(View view, Outline outline)
        {
            // The oval is two pixels smaller than the view, so its right and bottom edges are
            // trimmed slightly. Clipping is turned on every time the outline is requested.
            outline.SetOval(0, 0, view.Width - 2, view.Height - 2);
            view.ClipToOutline = true;
        }
    }
}
