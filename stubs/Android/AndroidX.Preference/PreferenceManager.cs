// Stand-in for the Android host API (AndroidX.Preference.PreferenceManager): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;

namespace AndroidX.Preference;

public class PreferenceManager : Java.Lang.Object
{
	internal PreferenceManager(Context context) { Context = context; }
	public Context Context { get; }
	public PreferenceScreen PreferenceScreen { get; internal set; }
	public ISharedPreferences SharedPreferences => GetDefaultSharedPreferences(Context);
	public static ISharedPreferences GetDefaultSharedPreferences(Context context) => (context ?? Android.App.Application.Context).GetSharedPreferences((context?.PackageName ?? "app") + "_preferences", FileCreationMode.Private);
}
