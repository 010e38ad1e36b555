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
	public PreferenceScreen PreferenceScreen { get => PreferenceManager.PreferenceScreen; set => PreferenceManager.PreferenceScreen = value; }
	public abstract void OnCreatePreferences(Bundle savedInstanceState, string rootKey);
	public override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); OnCreatePreferences(savedInstanceState, Arguments?.GetString("androidx.preference.PreferenceFragmentCompat.PREFERENCE_ROOT")); }
	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new AndroidX.RecyclerView.Widget.RecyclerView(Context);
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
