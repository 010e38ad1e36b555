/*
 * Exported, single-top activity kept out of history that hands browser sign-in redirects to MAUI's
 * WebAuthenticator base class.
 */
using Android.App;
using Android.Content.PM;

namespace Renmevik.Application.EasyCapture
{
    [Activity(Name = "com.renmevik.android.WebAuthenticationCallbackActivity", NoHistory = true, LaunchMode = LaunchMode.SingleTop, Exported = true)]
    public class WebAuthenticationCallbackActivity : Microsoft.Maui.Authentication.WebAuthenticatorCallbackActivity
    {
    }
}
