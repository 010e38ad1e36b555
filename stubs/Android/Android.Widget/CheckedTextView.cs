// Stand-in for the Android host API (Android.Widget.CheckedTextView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

namespace Android.Widget;

public class CheckedTextView : TextView
{
	public CheckedTextView(Context context) : base(context) { }
	public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
}
