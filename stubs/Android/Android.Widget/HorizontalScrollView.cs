// Stand-in for the Android host API (Android.Widget.HorizontalScrollView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System;

namespace Android.Widget;

public class HorizontalScrollView : FrameLayout
{
	public HorizontalScrollView(Context context) : base(context) { }
	public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public HorizontalScrollView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
}
