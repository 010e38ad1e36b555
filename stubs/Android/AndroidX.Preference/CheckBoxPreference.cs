// Stand-in for the Android host API (AndroidX.Preference.CheckBoxPreference): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

namespace AndroidX.Preference;

public class CheckBoxPreference : TwoStatePreference
{
	public CheckBoxPreference(Context context) : base(context) { }
	public CheckBoxPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
}
