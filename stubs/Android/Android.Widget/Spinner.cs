// Stand-in for the Android host API (Android.Widget.Spinner): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

namespace Android.Widget;

public class Spinner : AbsListView
{
	public Spinner(Context context) : base(context) { }
	public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public Spinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public ISpinnerAdapter Adapter { get => (ISpinnerAdapter)RawAdapter; set => RawAdapter = value; }
}
