// Stand-in for the Android host API (Android.Widget.RelativeLayout): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget;

public class RelativeLayout : ViewGroup
{
	public RelativeLayout(Context context) : base(context) { }
	public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
}
