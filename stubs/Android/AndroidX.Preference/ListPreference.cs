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
	/// <summary>
	/// A tap opens AndroidX's list dialog: the title, one row per entry (the current value checked);
	/// picking a row closes the dialog and offers its value as the user would (SetValueFromUser).
	/// </summary>
	protected override void OnClick()
	{
		Android.App.AlertDialog dialog = null;
		var list = new Android.Widget.LinearLayout(Context) { Id = ResourceIdManager.GetOrAddId("id", "select_dialog_listview") };
		for (int i = 0; i < Entries.Length && i < EntryValues.Length; i++)
		{
			string value = EntryValues[i];
			var row = new Android.Widget.CheckBox(Context) { Text = Entries[i], Checked = value == Value };
			row.Click += (s, e) => { dialog.Dismiss(); SetValueFromUser(value); };
			list.AddView(row);
		}
		dialog = new Android.App.AlertDialog.Builder(Context).SetTitle(Title).SetView(list).SetNegativeButton("Cancel", (EventHandler<Android.Content.DialogClickEventArgs>)null).Create();
		dialog.Show();
	}
}
