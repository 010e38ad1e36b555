// Stand-in for Google Play services (Xamarin.GooglePlayServices) (Android.Gms.Common.ConnectionResult): a plain replacement holding only what the app calls; nothing leaves this machine.

namespace Android.Gms.Common;

/// <summary>Outcomes of the Play services check.</summary>
public class ConnectionResult : Java.Lang.Object
{
	public const int Success = 0;
	public const int ServiceMissing = 1;
}
