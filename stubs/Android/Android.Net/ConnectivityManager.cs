// Stand-in for the Android host API (Android.Net.ConnectivityManager): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Net;

/// <summary>Tells whether the host is online: it is.</summary>
public class ConnectivityManager : Java.Lang.Object
{
	public NetworkInfo ActiveNetworkInfo => new NetworkInfo();
}
