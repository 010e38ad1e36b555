// Stand-in for MAUI Essentials' web authenticator (Microsoft.Maui.Authentication.WebAuthenticatorCallbackActivity): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.OS;

namespace Microsoft.Maui.Authentication;

/// <summary>Receives the browser's sign-in redirect: the uri it was started with is kept for the web authenticator.</summary>
public class WebAuthenticatorCallbackActivity : Android.App.Activity
{
	/// <summary>The last redirect received.</summary>
	public static Android.Net.Uri LastCallbackUri { get; private set; }
	protected override void OnCreate(Bundle savedInstanceState)
	{
		base.OnCreate(savedInstanceState);
		LastCallbackUri = Intent?.Data;
		Finish();
	}
}
