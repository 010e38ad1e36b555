// Stand-in for the Android host API (AndroidX.Preference.SwitchPreference): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System;

namespace AndroidX.Preference;

public class SwitchPreference : TwoStatePreference
{
	public SwitchPreference(Context context) : base(context) { }
	public SwitchPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public SwitchPreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public SwitchPreference(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
	public SwitchPreference(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
}
