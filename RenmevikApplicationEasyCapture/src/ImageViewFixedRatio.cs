/*
 * Image view that lets ImageView measure first and then shrinks one side of the result, so the
 * area inside the padding matches GetAspectRatio. Subclasses change only the ratio, which is 1
 * (square) here.
 */
using System;
using System.Runtime;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Renmevik.Application.EasyCapture
{
    public class ImageViewFixedRatio : ImageView
    {
        public ImageViewFixedRatio(Context context) : base(context)
        {
        }

        public ImageViewFixedRatio(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImageViewFixedRatio(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public ImageViewFixedRatio(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            int width = MeasuredWidth;
            int height = MeasuredHeight;

            int adjustedWidth = width - PaddingLeft - PaddingRight;
            int adjustedHeight = height - PaddingTop - PaddingBottom;

            // heightForWidth is the content width matching the current content height, and
            // widthForHeight is the content height matching the current width. Both are truncated
            // to int.
            int heightForWidth = (int)(adjustedHeight * GetAspectRatio());
            int widthForHeight = (int)(adjustedWidth / GetAspectRatio());

            // Example at 16:9 with no padding: 400x200 gives heightForWidth 355, so the width
            // becomes 355. 300x300 gives 533, so the else branch sets the height to 168.
            if (adjustedWidth > heightForWidth)      // we are too wide ie width/height > ratio
            {
                width = heightForWidth + PaddingLeft + PaddingRight;
            }
            else
            {
                // Equal values also land here and recompute the height.
                height = widthForHeight + PaddingTop + PaddingBottom;
            }

            // The padding is added back so the final size keeps the padding unchanged.
            SetMeasuredDimension(width, height);
        }

        protected virtual double GetAspectRatio()
        {
            return 1;
        }
    }
}
