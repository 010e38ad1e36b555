// Stand-in for the Android host API (Android.Content.PM.PackageManager): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Content.PM;

/// <summary>Tells the app its own package: version from the host (HostVersionName).</summary>
public class PackageManager : Java.Lang.Object
{
	/// <summary>The version name the host gives the app.</summary>
	public static string HostVersionName { get; set; } = "1.0";
	public PackageInfo GetPackageInfo(string packageName, [GeneratedEnum] PackageInfoFlags flags) => new PackageInfo { PackageName = packageName, VersionName = HostVersionName, LongVersionCode = 1 };
	public bool HasSystemFeature(string name) => false;
	public Intent GetLaunchIntentForPackage(string packageName) => null;
}
