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
	/// <summary>Raised when the edit field of the text dialog is bound, before it is shown.</summary>
	public event EventHandler<BindEditTextEventArgs> BindEditText;
	/// <summary>Enters text as the user would: the edit field is bound (BindEditText), then the text is kept when the change handlers accept it.</summary>
	public void SetValueFromUser(string text)
	{
		var field = new Android.Widget.EditText(Context) { Text = Text ?? "" };
		BindEditText?.Invoke(this, new BindEditTextEventArgs(field));
		field.Text = text;
		if (CallChangeListener(new Java.Lang.String(field.Text))) Text = field.Text;
	}
	public class BindEditTextEventArgs : EventArgs
	{
		public BindEditTextEventArgs(Android.Widget.EditText p0) { P0 = p0; }
		public Android.Widget.EditText P0 { get; }
	}
}
