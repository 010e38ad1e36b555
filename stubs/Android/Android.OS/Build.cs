// Stand-in for the Android host API (Android.OS.Build): a plain replacement holding only what the app calls; it does no device work.

namespace Android.OS;

/// <summary>The device the host stands for.</summary>
public static class Build
{
	public static string Brand => "renmevik-host";
	public static string Manufacturer => "renmevik-host";
	public static string Model => System.Environment.MachineName;
	public static class VERSION
	{
		public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;
		public static string Release => "14";
	}
}
