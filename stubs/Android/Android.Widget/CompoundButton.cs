// Stand-in for the Android host API (Android.Widget.CompoundButton): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;
using System;

namespace Android.Widget;

/// <summary>A button that can be checked; the checked state change is reported.</summary>
public class CompoundButton : Button
{
	bool m_checked;
	public CompoundButton(Context context) : base(context) { }
	public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { m_checked = attrs.GetAttributeBooleanValue(AttributeSet.AndroidNamespace, "checked", false); }
	public bool Checked { get => m_checked; set { if (m_checked == value) return; m_checked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); } }
	public void Toggle() => Checked = !Checked;
	public override bool PerformClick() { if (!Enabled) return false; Toggle(); base.PerformClick(); return true; }
	public event EventHandler<CheckedChangeEventArgs> CheckedChange;
	public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; } public bool IsChecked { get; } }
}
