/*
 * Image view that fixes its aspect ratio at 16:9 by overriding GetAspectRatio.
 * ImageViewFixedRatio.OnMeasure then trims one measured side to keep content width over height
 * near 1.78.
 */
using System;
using System.Runtime;
using Android.Content;
using Android.Util;

namespace Renmevik.Application.EasyCapture
{
    public class ImageView169ratio : ImageViewFixedRatio
    {
        private const double ASPECT_RATIO_16_9 = 16d / 9d;

        public ImageView169ratio(Context context) : base(context)
        {
        }

        public ImageView169ratio(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImageView169ratio(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Constructor Xamarin.Android uses when wrapping an existing Java instance.
        /// </summary>
        public ImageView169ratio(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Called twice per measure pass by the base OnMeasure.
        /// </summary>
        protected override double GetAspectRatio()
        {
            return ASPECT_RATIO_16_9;
        }
    }
}
