// Stand-in for the Android host API (Android.Content.PM.PackageInfo): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Content.PM;

public class PackageInfo : Java.Lang.Object
{
	public string PackageName { get; set; }
	public string VersionName { get; set; }
	public long LongVersionCode { get; set; }
}
