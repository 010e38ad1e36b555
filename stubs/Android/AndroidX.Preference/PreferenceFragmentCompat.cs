// Stand-in for the Android host API (AndroidX.Preference.PreferenceFragmentCompat): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Xml.Linq;
using System;

namespace AndroidX.Preference;

/// <summary>
/// A fragment listing preferences built from preference XML (Resources/xml/NAME.xml), each element's
/// tag naming the preference type (plain names in AndroidX.Preference, or a full class name).
/// </summary>
public abstract class PreferenceFragmentCompat : AndroidX.Fragment.App.Fragment
{
	PreferenceManager m_manager;
	public PreferenceFragmentCompat() { }
	public PreferenceFragmentCompat(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public PreferenceManager PreferenceManager => m_manager ??= new PreferenceManager(Context);
	public PreferenceScreen PreferenceScreen
	{
		get => PreferenceManager.PreferenceScreen;
		set
		{
			if (PreferenceManager.PreferenceScreen != null) PreferenceManager.PreferenceScreen.Changed = null;
			PreferenceManager.PreferenceScreen = value;
			if (value != null) value.Changed = ShowRows;
			ShowRows();
		}
	}
	public abstract void OnCreatePreferences(Bundle savedInstanceState, string rootKey);
	public override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); OnCreatePreferences(savedInstanceState, Arguments?.GetString("androidx.preference.PreferenceFragmentCompat.PREFERENCE_ROOT")); }
	AndroidX.RecyclerView.Widget.RecyclerView m_list;
	readonly System.Collections.Generic.Dictionary<Preference, PreferenceViewHolder> m_bound = new System.Collections.Generic.Dictionary<Preference, PreferenceViewHolder>();
	/// <summary>The list of the screen's preferences, one row each (see ShowRows).</summary>
	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		m_list = new AndroidX.RecyclerView.Widget.RecyclerView(Context);
		ShowRows();
		return m_list;
	}
	/// <summary>The rows are listed on resume, and again once the resume has run (as Android lays the list out after it), showing the values set meanwhile.</summary>
	public override void OnResume() { base.OnResume(); ShowRows(); if (Android.OS.Looper.MyLooper() is Android.OS.Looper looper) new Android.OS.Handler(looper).Post(ShowRows); }
	/// <summary>
	/// Lists the visible preferences as rows the host can drive, each with its key as id: a
	/// category's title and summary, an on/off setting as a check box, a text setting as a field (typing
	/// enters the text as the user would), a preference with its own layout or widget layout as that row bound (kept, and bound again
	/// when shown again), any other as its title and summary; tapping a row taps its preference. The
	/// rows are listed again after each tap, as the values may have changed.
	/// </summary>
	void ShowRows()
	{
		if (m_list == null) return;
		m_list.RemoveAllViews();
		if (PreferenceScreen != null) AddRows(PreferenceScreen);
	}
	void AddRows(PreferenceGroup group)
	{
		for (int i = 0; i < group.PreferenceCount; i++)
		{
			var p = group.GetPreference(i);
			if (!p.Visible) continue;
			var row = Row(p);
			if (p.Key != null) row.Id = ResourceIdManager.GetOrAddId("id", p.Key);
			row.Enabled = p.Enabled;
			m_list.AddView(row);
			if (p is PreferenceCategory category) AddRows(category);
		}
	}
	View Row(Preference p)
	{
		if (p is PreferenceCategory) return new Android.Widget.TextView(Context) { Text = string.IsNullOrEmpty(p.Title) ? p.Summary ?? "" : p.Title + (string.IsNullOrEmpty(p.Summary) ? "" : "\n" + p.Summary) };
		if (p is TwoStatePreference twoState)
		{
			var check = new Android.Widget.CheckBox(Context) { Text = p.Title ?? "" };
			check.Checked = twoState.Checked;
			check.Click += (s, e) => { p.PerformClick(); ShowRows(); };
			return check;
		}
		if (p is EditTextPreference editText)
		{
			var field = new Android.Widget.EditText(Context) { Text = editText.Text ?? "", Hint = p.Title };
			field.TextChanged += (s, e) => { if (field.Text != (editText.Text ?? "")) editText.SetValueFromUser(field.Text); };
			return field;
		}
		if (p.LayoutResource != 0 || p.WidgetLayoutResource != 0)
		{
			// As a real preference list keeps a row bound to its preference, the row is made once and bound again when shown again.
			if (m_bound.TryGetValue(p, out var holder)) { p.OnBindViewHolder(holder); return holder.ItemView; }
			m_bound[p] = holder = p.BindView(m_list);
			holder.ItemView.Click += (s, e) => { p.PerformClick(); ShowRows(); };
			return holder.ItemView;
		}
		var text = new Android.Widget.TextView(Context) { Text = (p.Title ?? "") + (string.IsNullOrEmpty(p.Summary) ? "" : ": " + p.Summary) };
		text.Click += (s, e) => { p.PerformClick(); ShowRows(); };
		return text;
	}
	public void SetPreferencesFromResource(int preferencesResId, string key)
	{
		var root = Inflate(Context.Resources.GetLayout(preferencesResId).Root);
		if (key != null) root = (root as PreferenceGroup)?.FindPreference(key) as PreferenceGroup as PreferenceScreen ?? (PreferenceScreen)root;
		PreferenceScreen = (PreferenceScreen)root;
	}
	public void AddPreferencesFromResource(int preferencesResId)
	{
		var root = (PreferenceGroup)Inflate(Context.Resources.GetLayout(preferencesResId).Root);
		if (PreferenceScreen == null) { PreferenceScreen = (PreferenceScreen)root; return; }
		while (root.PreferenceCount > 0) { var p = root.GetPreference(0); root.RemovePreference(p); PreferenceScreen.AddPreference(p); }
	}
	public Preference FindPreference(string key) => PreferenceScreen?.Key == key ? PreferenceScreen : PreferenceScreen?.FindPreference(key);
	public T FindPreference<T>(string key) where T : Preference => FindPreference(key) as T;
	Preference Inflate(XElement e)
	{
		string tag = e.Name.LocalName;
		var type = FindType(tag) ?? throw new InflateException("Binary XML file: Error inflating class " + tag);
		var attrs = new AttributeSet(e, Context);
		var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) ?? throw new InflateException("Error inflating class " + tag + ": no (Context, IAttributeSet) constructor");
		Preference p;
		try { p = (Preference)ctor.Invoke(new object[] { Context, attrs }); }
		catch (System.Reflection.TargetInvocationException x) { throw new InflateException("Binary XML file: Error inflating class " + tag, x.InnerException); }
		if (p is PreferenceGroup g) foreach (var c in e.Elements()) g.AddPreference(Inflate(c));
		return p;
	}
	static Type FindType(string tag)
	{
		var name = tag.Contains('.') ? tag : "AndroidX.Preference." + tag;
		foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
		{
			var t = asm.GetType(name, false, true);
			if (t != null && typeof(Preference).IsAssignableFrom(t)) return t;
		}
		return null;
	}
}
