// Stand-in for the Android host API (Android.Content.ContentResolver): a plain replacement holding only what the app calls; it does no device work.

using System.IO;

namespace Android.Content;

/// <summary>Reads content by uri: file uris are read from the file system.</summary>
public class ContentResolver : Java.Lang.Object
{
	public System.IO.Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
	public Android.OS.ParcelFileDescriptor OpenFileDescriptor(Android.Net.Uri uri, string mode) => new Android.OS.ParcelFileDescriptor(mode.Contains('w') ? File.Open(uri.Path, FileMode.OpenOrCreate) : File.OpenRead(uri.Path));
	public System.IO.Stream OpenOutputStream(Android.Net.Uri uri) => File.Create(uri.Path);
	public string GetType(Android.Net.Uri uri) => null;
}
