// Stand-in for the Android host API (Android.Content.SharedPreferences): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content;

/// <summary>
/// Preferences kept in an XML file (one per name, shared by every reader of that file in the
/// process); edits are written when committed or applied.
/// </summary>
public sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
{
	static readonly Dictionary<string, SharedPreferences> s_open = new Dictionary<string, SharedPreferences>();
	readonly string m_path;
	readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
	readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> m_listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();
	SharedPreferences(string path)
	{
		m_path = path;
		if (!File.Exists(path)) return;
		foreach (var e in XDocument.Load(path).Root.Elements())
		{
			string key = (string)e.Attribute("name"), v = (string)e.Attribute("value");
			m_values[key] = e.Name.LocalName switch
			{
				"boolean" => bool.Parse(v),
				"int" => int.Parse(v, System.Globalization.CultureInfo.InvariantCulture),
				"long" => long.Parse(v, System.Globalization.CultureInfo.InvariantCulture),
				"float" => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture),
				"set" => e.Elements().Select(x => x.Value).ToList(),
				_ => e.Value,
			};
		}
	}
	/// <summary>The preferences of a file, read once per process.</summary>
	public static ISharedPreferences Open(string path)
	{
		lock (s_open)
		{
			path = Path.GetFullPath(path);
			if (!s_open.TryGetValue(path, out var p)) s_open[path] = p = new SharedPreferences(path);
			return p;
		}
	}
	object Get(string key) { lock (m_values) return m_values.TryGetValue(key, out var v) ? v : null; }
	public IDictionary<string, object> All { get { lock (m_values) return new Dictionary<string, object>(m_values); } }
	public bool Contains(string key) { lock (m_values) return m_values.ContainsKey(key); }
	/// <summary>
	/// If a key holds a value of another type, the getters here return the default, while Android
	/// throws ClassCastException.
	/// </summary>
	public string GetString(string key, string defValue) => Get(key) as string ?? defValue;
	public bool GetBoolean(string key, bool defValue) => Get(key) is bool v ? v : defValue;
	public int GetInt(string key, int defValue) => Get(key) is int v ? v : defValue;
	public long GetLong(string key, long defValue) => Get(key) is long v ? v : defValue;
	public float GetFloat(string key, float defValue) => Get(key) is float v ? v : defValue;
	public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Get(key) is List<string> v ? v.ToList() : defValues;
	public ISharedPreferencesEditor Edit() => new Editor(this);
	public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) { lock (m_listeners) m_listeners.Add(listener); }
	public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) { lock (m_listeners) m_listeners.Remove(listener); }
	void Save(Dictionary<string, object> changes, bool clear)
	{
		lock (m_values)
		{
			if (clear) m_values.Clear();
			foreach (var kv in changes)
				if (kv.Value == null) m_values.Remove(kv.Key); else m_values[kv.Key] = kv.Value;
			var inv = System.Globalization.CultureInfo.InvariantCulture;
			var root = new XElement("map", m_values.Select(kv => kv.Value switch
			{
				string s => new XElement("string", new XAttribute("name", kv.Key), s),
				bool b => new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false")),
				int i => new XElement("int", new XAttribute("name", kv.Key), new XAttribute("value", i.ToString(inv))),
				long l => new XElement("long", new XAttribute("name", kv.Key), new XAttribute("value", l.ToString(inv))),
				float f => new XElement("float", new XAttribute("name", kv.Key), new XAttribute("value", f.ToString("R", inv))),
				List<string> set => new XElement("set", new XAttribute("name", kv.Key), set.Select(x => new XElement("string", x))),
				_ => null,
			}));
			Directory.CreateDirectory(Path.GetDirectoryName(m_path));
			root.Save(m_path);
		}
		ISharedPreferencesOnSharedPreferenceChangeListener[] listeners;
		lock (m_listeners) listeners = m_listeners.ToArray();
		// Every key in the edit is reported here, even one whose value did not change, and Clear
		// alone reports nothing; Android reports only keys whose value actually changed.
		foreach (var key in changes.Keys)
			foreach (var l in listeners) l.OnSharedPreferenceChanged(this, key);
	}
	sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
	{
		readonly SharedPreferences m_owner;
		readonly Dictionary<string, object> m_changes = new Dictionary<string, object>();
		bool m_clear;
		public Editor(SharedPreferences owner) { m_owner = owner; }
		ISharedPreferencesEditor Put(string key, object value) { m_changes[key] = value; return this; }
		public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
		public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
		public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
		public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
		public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
		public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values?.ToList());
		public ISharedPreferencesEditor Remove(string key) => Put(key, null);
		public ISharedPreferencesEditor Clear() { m_clear = true; return this; }
		public bool Commit() { m_owner.Save(m_changes, m_clear); return true; }
		/// <summary>
		/// Unlike Android's Apply, which returns at once and writes in the background, this one
		/// writes the file before returning.
		/// </summary>
		public void Apply() => Commit();
	}
}
