// Stand-in for the Android host API (AndroidX.Core.Content.FileProvider): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;

namespace AndroidX.Core.Content;

/// <summary>Gives files of the app content uris: here, file uris.</summary>
public static class FileProvider
{
	public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => Android.Net.Uri.FromFile(file);
}
