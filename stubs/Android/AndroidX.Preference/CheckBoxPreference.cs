// Stand-in for the Android host API (AndroidX.Preference.CheckBoxPreference): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;

namespace AndroidX.Preference;

public class CheckBoxPreference : TwoStatePreference
{
	public CheckBoxPreference(Context context) : base(context) { }
	public CheckBoxPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
}
