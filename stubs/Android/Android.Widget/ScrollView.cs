// Stand-in for the Android host API (Android.Widget.ScrollView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

namespace Android.Widget;

public class ScrollView : FrameLayout
{
	public ScrollView(Context context) : base(context) { }
	public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
}
