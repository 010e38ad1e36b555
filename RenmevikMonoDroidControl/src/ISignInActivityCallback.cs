/*
 * Contract the Android application object must implement so sign-in activities can get the login
 * view model, client info and sign-in options, and navigate back.
 */
using Renmevik.DCPSecurity.Base;
using Renmevik.ViewModel.Session;

namespace Renmevik.MonoDroidControl
{
    public interface ISignInActivityCallback
    {
        ILoginViewModel LoginViewModel { get; }
        ClientAppInfo ClientAppInfo { get; }
        string FacebookAppId { get; }
        bool CancelSignInAllowed { get; }
        bool AllowAnonymousLogin { get; }
        bool SignUpAllowed { get; }
        bool FacebookSignInAllowed { get; }

        void BackToMainActivity();
        void BackToPromoActivity();
    }
}
