// Stand-in for the Android host API (Android.Net.NetworkInfo): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Net;

public class NetworkInfo : Java.Lang.Object
{
	public bool IsConnected => true;
	public bool IsConnectedOrConnecting => true;
	public ConnectivityType Type => ConnectivityType.Ethernet;
}
