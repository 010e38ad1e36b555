// Stand-in for the Android host API (AndroidX.Preference.PreferenceGroup): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System.Collections.Generic;
using System.Linq;
using System;

namespace AndroidX.Preference;

/// <summary>A preference holding others in order.</summary>
public class PreferenceGroup : Preference
{
	readonly List<Preference> m_children = new List<Preference>();
	public PreferenceGroup(Context context) : base(context) { }
	public PreferenceGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public PreferenceGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public PreferenceGroup(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public int PreferenceCount => m_children.Count;
	public Preference GetPreference(int index) => m_children[index];
	public bool AddPreference(Preference preference) { m_children.Add(preference); preference.Parent = this; preference.Attached(); HierarchyChanged(); return true; }
	public bool RemovePreference(Preference preference) { if (!m_children.Remove(preference)) return false; preference.Parent = null; preference.Detached(); HierarchyChanged(); return true; }
	/// <summary>Tells the screen at the top that a preference came or went (its fragment shows the rows again).</summary>
	void HierarchyChanged() => Screen?.Changed?.Invoke();
	public void RemoveAll() { foreach (var p in m_children.ToList()) RemovePreference(p); }
	public Preference FindPreference(string key)
	{
		foreach (var p in m_children)
		{
			if (p.Key == key) return p;
			if (p is PreferenceGroup g && g.FindPreference(key) is Preference found) return found;
		}
		return null;
	}
	public T FindPreference<T>(string key) where T : Preference => FindPreference(key) as T;
}
