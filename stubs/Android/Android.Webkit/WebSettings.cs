// Stand-in for the Android host API (Android.Webkit.WebSettings): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Webkit;

public class WebSettings : Java.Lang.Object
{
	public bool JavaScriptEnabled { get; set; }
	public bool DomStorageEnabled { get; set; }
	public bool BuiltInZoomControls { get; set; }
	public bool DisplayZoomControls { get; set; }
	public bool LoadWithOverviewMode { get; set; }
	public bool UseWideViewPort { get; set; }
	public string UserAgentString { get; set; } = "RenmevikHost";
	public bool BlockNetworkLoads { get; set; }
	public bool BlockNetworkImage { get; set; }
	public bool AllowContentAccess { get; set; }
}
