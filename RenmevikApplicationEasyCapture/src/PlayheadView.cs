/*
 * Draws a single translucent white oval sized from the view's height, inset by a one-pixel margin;
 * it keeps no state, so each redraw depends on Height alone.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Renmevik.Application.EasyCapture
{
    public class PlayheadView : View
    {
        public PlayheadView(Context context) : base(context)
        {
        }

        protected override void OnDraw(Canvas canvas)
        {
            float edgeMargin = 1;
            float ypos = Height - edgeMargin;
            // For Height 20, ypos is 19 and both extents passed are 38.
            RectF circleRect = UIHelper.CreateRectF(0, edgeMargin, 2 * ypos, 2 * ypos);

            Paint paint = UIHelper.GetFillPaint(255, 255, 255, 102);
            canvas.DrawOval(circleRect, paint);
        }

    }
}
