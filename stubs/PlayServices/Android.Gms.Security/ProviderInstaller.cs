// Stand-in for Google Play services (Xamarin.GooglePlayServices) (Android.Gms.Security.ProviderInstaller): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.Content;

namespace Android.Gms.Security;

/// <summary>Installs the Play security provider: there is none on the host.</summary>
public static class ProviderInstaller
{
	public static void InstallIfNeeded(Context context) => throw new Android.Gms.Common.GooglePlayServicesNotAvailableException(Android.Gms.Common.ConnectionResult.ServiceMissing);
}
