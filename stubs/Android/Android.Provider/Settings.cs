// Stand-in for the Android host API (Android.Provider.Settings): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;

namespace Android.Provider;

public static class Settings
{
	/// <summary>Device settings: the device id is the host machine's name, hashed.</summary>
	public static class Secure
	{
		public const string AndroidId = "android_id";
		public static string GetString(ContentResolver resolver, string name) =>
			name == AndroidId ? ((uint)System.Environment.MachineName.GetHashCode()).ToString("x8") + "0000host" : null;
	}
}
