// Stand-in for the Android host API (AndroidX.Preference.TwoStatePreference): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System;

namespace AndroidX.Preference;

/// <summary>An on/off setting kept under its key; a tap toggles it.</summary>
public class TwoStatePreference : Preference
{
	public TwoStatePreference(Context context) : base(context) { }
	public TwoStatePreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public TwoStatePreference(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public bool Checked { get => GetPersistedBoolean(m_checked ?? DefaultValue as string == "true"); set { m_checked = value; PersistBoolean(value); } }
	bool? m_checked;
	protected override void OnClick() { bool v = !Checked; if (CallChangeListener(new Java.Lang.String(v ? "true" : "false"))) Checked = v; }
}
