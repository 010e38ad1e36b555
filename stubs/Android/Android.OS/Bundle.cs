// Stand-in for the Android host API (Android.OS.Bundle): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;

namespace Android.OS;

/// <summary>Key/value state handed between activities and kept across re-creation.</summary>
public class Bundle : Java.Lang.Object
{
	/// <summary>
	/// Values are held as given and are never parcelled, so nothing put here is written out or
	/// copied, unlike Android when it saves or sends a Bundle.
	/// </summary>
	readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
	public Bundle() { }
	public Bundle(Bundle other) { foreach (var kv in other.m_values) m_values[kv.Key] = kv.Value; }
	public ICollection<string> KeySet() => m_values.Keys;
	public bool ContainsKey(string key) => m_values.ContainsKey(key);
	public bool IsEmpty => m_values.Count == 0;
	public int Size() => m_values.Count;
	public void Remove(string key) => m_values.Remove(key);
	public void Clear() => m_values.Clear();
	public object Get(string key) => m_values.TryGetValue(key, out var v) ? v : null;
	public void PutAll(Bundle other) { foreach (var kv in other.m_values) m_values[kv.Key] = kv.Value; }
	public void PutString(string key, string value) => m_values[key] = value;
	public void PutCharSequence(string key, string value) => m_values[key] = value;
	public string GetCharSequence(string key) => Get(key) as string;
	public void PutInt(string key, int value) => m_values[key] = value;
	public void PutLong(string key, long value) => m_values[key] = value;
	public void PutBoolean(string key, bool value) => m_values[key] = value;
	public void PutDouble(string key, double value) => m_values[key] = value;
	public void PutFloat(string key, float value) => m_values[key] = value;
	public void PutStringArray(string key, string[] value) => m_values[key] = value;
	public void PutIntArray(string key, int[] value) => m_values[key] = value;
	public void PutBundle(string key, Bundle value) => m_values[key] = value;
	public void PutParcelable(string key, IParcelable value) => m_values[key] = value;
	internal void PutObject(string key, object value) => m_values[key] = value;
	public void PutSerializable(string key, Java.IO.ISerializable value) => m_values[key] = value;
	public string GetString(string key) => Get(key) as string;
	public string GetString(string key, string defaultValue) => Get(key) as string ?? defaultValue;
	public int GetInt(string key) => GetInt(key, 0);
	public int GetInt(string key, int defaultValue) => Get(key) is int v ? v : defaultValue;
	public long GetLong(string key) => GetLong(key, 0);
	public long GetLong(string key, long defaultValue) => Get(key) is long v ? v : defaultValue;
	public bool GetBoolean(string key) => GetBoolean(key, false);
	public bool GetBoolean(string key, bool defaultValue) => Get(key) is bool v ? v : defaultValue;
	public double GetDouble(string key) => Get(key) is double v ? v : 0;
	public float GetFloat(string key) => Get(key) is float v ? v : 0;
	public string[] GetStringArray(string key) => Get(key) as string[];
	public int[] GetIntArray(string key) => Get(key) as int[];
	public Bundle GetBundle(string key) => Get(key) as Bundle;
	public IParcelable GetParcelable(string key) => Get(key) as IParcelable;
	public Java.IO.ISerializable GetSerializable(string key) => Get(key) as Java.IO.ISerializable;
}
