// Stand-in for the Android host API (Android.Content.Res.Configuration): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Content.Res;

public class Configuration : Java.Lang.Object
{
	public Orientation Orientation { get; set; } = Orientation.Portrait;
	public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
	public int ScreenWidthDp { get; set; } = 1080;
	public int ScreenHeightDp { get; set; } = 1920;
}
