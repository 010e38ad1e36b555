// Stand-in for the Android host API (Android.OS.Environment): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using System.IO;

namespace Android.OS;

/// <summary>The device's shared storage: a folder under the host's data directory.</summary>
public static class Environment
{
	public const string DirectoryPictures = "Pictures";
	public const string DirectoryMovies = "Movies";
	public const string DirectoryDownloads = "Download";
	public static Java.IO.File ExternalStorageDirectory => Dir("external");
	public static Java.IO.File GetExternalStoragePublicDirectory(string type) => Dir(System.IO.Path.Combine("external", type ?? ""));
	public static string ExternalStorageState => "mounted";
	static Java.IO.File Dir(string name) { var d = System.IO.Path.Combine(Context.DataDirectory, name); Directory.CreateDirectory(d); return new Java.IO.File(d); }
}
