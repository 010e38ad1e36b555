// Stand-in for the Android host API (AndroidX.Preference.PreferenceCategory): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System;

namespace AndroidX.Preference;

public class PreferenceCategory : PreferenceGroup
{
	public PreferenceCategory(Context context) : base(context) { }
	public PreferenceCategory(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public PreferenceCategory(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public PreferenceCategory(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
	public PreferenceCategory(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
}
