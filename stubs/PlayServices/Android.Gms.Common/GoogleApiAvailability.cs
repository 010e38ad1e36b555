// Stand-in for Google Play services (Xamarin.GooglePlayServices) (Android.Gms.Common.GoogleApiAvailability): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.Content;

namespace Android.Gms.Common;

/// <summary>Play services are not installed on the host: the check answers ServiceMissing.</summary>
public class GoogleApiAvailability : Java.Lang.Object
{
	static readonly GoogleApiAvailability s_instance = new GoogleApiAvailability();
	public static GoogleApiAvailability Instance => s_instance;
	public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.ServiceMissing;
}
