// Stand-in for the Android host API (Android.Widget.Switch): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

namespace Android.Widget;

public class Switch : CompoundButton
{
	public Switch(Context context) : base(context) { }
	public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
}
