using Android.Provider;

namespace Renmevik.MonoX
{
	/// <summary>
	/// What the app reads of the device it runs on.
	/// </summary>
	public static class SystemInfo
	{
		/// <summary>The device's id (Android's secure ANDROID_ID), as activation and the client info report it.</summary>
		public static string DeviceId
		{
			get { return Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Settings.Secure.AndroidId); }
		}
	}
}
