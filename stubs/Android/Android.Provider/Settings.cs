// Stand-in for the Android host API (Android.Provider.Settings): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System;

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
