// Stand-in for the Android host API (AndroidX.Preference.SwitchPreferenceCompat): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

namespace AndroidX.Preference;

public class SwitchPreferenceCompat : TwoStatePreference
{
	public SwitchPreferenceCompat(Context context) : base(context) { }
	public SwitchPreferenceCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
}
