// Stand-in for the Android host API (Android.Widget.CheckBox): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

namespace Android.Widget;

public class CheckBox : CompoundButton
{
	public CheckBox(Context context) : base(context) { }
	public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
}
