// Stand-in for the Android host API (AndroidX.Preference.ListPreference): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System;

namespace AndroidX.Preference;

/// <summary>A choice among entries: the chosen entry value is kept under its key.</summary>
public class ListPreference : Preference
{
	public ListPreference(Context context) : base(context) { }
	public ListPreference(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public ListPreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public ListPreference(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public string[] Entries { get; private set; } = new string[0];
	public string[] EntryValues { get; private set; } = new string[0];
	public string Value { get => GetPersistedString(m_value ?? DefaultValue as string); set { m_value = value; PersistString(value); } }
	string m_value;
	public string Entry { get { int i = Array.IndexOf(EntryValues, Value); return i >= 0 && i < Entries.Length ? Entries[i] : null; } }
	public void SetEntries(string[] entries) => Entries = entries ?? new string[0];
	public void SetEntryValues(string[] entryValues) => EntryValues = entryValues ?? new string[0];
	public void SetValueIndex(int index) => Value = EntryValues[index];
	public int FindIndexOfValue(string value) => Array.IndexOf(EntryValues, value);
	public void SetValueFromUser(string value) { if (CallChangeListener(new Java.Lang.String(value))) Value = value; }
}
