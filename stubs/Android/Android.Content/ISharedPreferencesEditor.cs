// Stand-in for the Android host API (Android.Content.ISharedPreferencesEditor): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Collections.Generic;

namespace Android.Content;

public interface ISharedPreferencesEditor : IJavaObject
{
	ISharedPreferencesEditor PutString(string key, string value);
	ISharedPreferencesEditor PutBoolean(string key, bool value);
	ISharedPreferencesEditor PutInt(string key, int value);
	ISharedPreferencesEditor PutLong(string key, long value);
	ISharedPreferencesEditor PutFloat(string key, float value);
	ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
	ISharedPreferencesEditor Remove(string key);
	ISharedPreferencesEditor Clear();
	bool Commit();
	void Apply();
}
