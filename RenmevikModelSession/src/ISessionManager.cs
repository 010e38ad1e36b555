using System;
using System.ComponentModel;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// The user's session with the back-end: signs in and out, holds the security token that the
    /// web service calls carry and the signed-in user, and requests device activations. Raises
    /// PropertyChanged for SecurityToken, UserInfo and IsUserLoggedIn.
    /// </summary>
    public interface ISessionManager : INotifyPropertyChanged
    {
        /// <summary>The base address of the back-end.</summary>
        string Server { get; set; }

        /// <summary>The token of the signed-in session; null or empty when signed out.</summary>
        string SecurityToken { get; set; }

        bool IsUserLoggedIn { get; set; }

        /// <summary>The signed-in user; null when signed out.</summary>
        UserInfo UserInfo { get; }

        /// <summary>The answer to the last sign-in request.</summary>
        CreateSecurityTokenResult LoginResponse { get; }

        LogoutStrategy LogoutStrategy { get; set; }

        /// <summary>Signs in with a user name and password.</summary>
        void Login(string userName, string password, ClientAppInfo clientAppInfo);

        /// <summary>Signs in with the automatic login id of an earlier sign-in.</summary>
        void Login(AutomaticLoginInfo automaticLoginInfo);

        /// <summary>Signs in with an account vouched for by an outside sign-in service.</summary>
        void Login(ExternalLoginInfo externalLoginInfo);

        void Logout();

        /// <summary>Requests the activation of this device for the signed-in account.</summary>
        void CreateActivation(string deviceId, string deviceName, Guid productId);

        event EventHandler LoggedIn;
        event LoginFailedHandler LoginFailed;
        event LoggedOutHandler LoggedOut;
        event EventHandler<CreateActivationResult> CreateActivationResult;
        event EventHandler<Exception> CreateActivationFailed;
    }
}
