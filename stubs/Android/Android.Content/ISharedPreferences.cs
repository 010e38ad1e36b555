// Stand-in for the Android host API (Android.Content.ISharedPreferences): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Collections.Generic;

namespace Android.Content;

public interface ISharedPreferences : IJavaObject
{
	IDictionary<string, object> All { get; }
	bool Contains(string key);
	string GetString(string key, string defValue);
	bool GetBoolean(string key, bool defValue);
	int GetInt(string key, int defValue);
	long GetLong(string key, long defValue);
	float GetFloat(string key, float defValue);
	ICollection<string> GetStringSet(string key, ICollection<string> defValues);
	ISharedPreferencesEditor Edit();
	void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
	void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
}
