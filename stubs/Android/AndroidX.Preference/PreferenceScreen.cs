// Stand-in for the Android host API (AndroidX.Preference.PreferenceScreen): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

using System;

namespace AndroidX.Preference;

public class PreferenceScreen : PreferenceGroup
{
	public PreferenceScreen(Context context, IAttributeSet attrs) : base(context, attrs) { }
	/// <summary>Run when a preference of the screen came or went, or changed (set by the fragment showing it).</summary>
	internal Action Changed { get; set; }
}
