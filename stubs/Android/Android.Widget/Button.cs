// Stand-in for the Android host API (Android.Widget.Button): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System;

namespace Android.Widget;

public class Button : TextView
{
	public Button(Context context) : base(context) { Clickable = true; }
	public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
	public Button(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	public Button(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
}
