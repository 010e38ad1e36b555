/*
 * Image view that fixes its aspect ratio at 4:3 by overriding GetAspectRatio.
 * ImageViewFixedRatio.OnMeasure then shrinks one side to keep content width over height near 1.33.
 */
using System;
using System.Runtime;
using Android.Content;
using Android.Util;

namespace Renmevik.Application.EasyCapture
{
    public class ImageView43ratio : ImageViewFixedRatio
    {
        private const double ASPECT_RATIO_4_3 = 4d/3d;

        public ImageView43ratio(Context context) : base(context)
        {
        }

        public ImageView43ratio(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImageView43ratio(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Constructor Xamarin.Android uses when wrapping an existing Java instance.
        /// </summary>
        public ImageView43ratio(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Read twice per measure pass by the base OnMeasure.
        /// </summary>
        protected override double GetAspectRatio()
        {
            return ASPECT_RATIO_4_3;
        }
    }
}
