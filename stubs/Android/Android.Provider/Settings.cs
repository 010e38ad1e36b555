// Stand-in for the Android host API (Android.Provider.Settings): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;

namespace Android.Provider;

public static class Settings
{
	/// <summary>Device settings: the device id is the host machine's name, hashed (FNV-1a: the same on every run, as a device's id is).</summary>
	public static class Secure
	{
		public const string AndroidId = "android_id";
		public static string GetString(ContentResolver resolver, string name) =>
			name == AndroidId ? System.Linq.Enumerable.Aggregate(System.Environment.MachineName, 2166136261u, (h, c) => (h ^ c) * 16777619u).ToString("x8") + "0000host" : null;
	}
}
