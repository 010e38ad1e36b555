// Stand-in for the Android host API (Android.Content.ISharedPreferencesOnSharedPreferenceChangeListener): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Content;

public interface ISharedPreferencesOnSharedPreferenceChangeListener : IJavaObject
{
	void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
}
