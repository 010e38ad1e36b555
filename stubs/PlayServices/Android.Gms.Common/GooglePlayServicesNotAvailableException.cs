// Stand-in for Google Play services (Xamarin.GooglePlayServices) (Android.Gms.Common.GooglePlayServicesNotAvailableException): a plain replacement holding only what the app calls; nothing leaves this machine.

namespace Android.Gms.Common;

public class GooglePlayServicesNotAvailableException : Java.Lang.Exception
{
	public GooglePlayServicesNotAvailableException(int errorCode) : base("Google Play services are not available (" + errorCode + ")") { ErrorCode = errorCode; }
	public int ErrorCode { get; }
}
