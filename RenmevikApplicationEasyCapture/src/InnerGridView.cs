/*
 * A GridView that measures itself at full content height so that all of its rows are laid out
 * inside a scrolling parent.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Renmevik.Application.EasyCapture
{
    public class InnerGridView : GridView
    {
        public InnerGridView(Context context) : base(context)
        {
        }

        public InnerGridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public InnerGridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // MeasureSpec keeps the mode in the top two bits, so the shift keeps this very large
            // AT_MOST limit within the bits left for size.
            var height = View.MeasureSpec.MakeMeasureSpec(int.MaxValue >> 2, MeasureSpecMode.AtMost);
            base.OnMeasure(widthMeasureSpec, height);
        }
    }
}
