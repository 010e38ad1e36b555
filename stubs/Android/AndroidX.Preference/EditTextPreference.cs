// Stand-in for the Android host API (AndroidX.Preference.EditTextPreference): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System;

namespace AndroidX.Preference;

/// <summary>A text setting: the text is kept in the shared preferences under its key.</summary>
public class EditTextPreference : Preference
{
	public EditTextPreference(Context context) : base(context) { }
	public EditTextPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public EditTextPreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public EditTextPreference(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
	public EditTextPreference(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public string Text { get => GetPersistedString(m_text ?? DefaultValue as string); set { m_text = value; PersistString(value); } }
	string m_text;
	public string DialogTitle { get; set; }
	/// <summary>Enters text as the user would: kept when the change handlers accept it.</summary>
	public void SetValueFromUser(string text) { if (CallChangeListener(new Java.Lang.String(text))) Text = text; }
}
