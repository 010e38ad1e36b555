using System;
using System.ComponentModel;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Signs the user in and out of the session and keeps the login settings (user name, automatic
    /// login id, account) in step with it.
    /// </summary>
    public interface ILoginViewModel : INotifyPropertyChanged, IDisposable
    {
        string UserName { get; set; }
        /// <summary>The signed-in user's e-mail address; null when signed out.</summary>
        string Email { get; }
        /// <summary>True for a signed-in user without a picture: the initial is shown instead.</summary>
        bool HasDefaultAvatar { get; }
        string AvatarUrl { get; }
        /// <summary>The first letter of the user's name, upper case.</summary>
        string AvatarInitial { get; }
        /// <summary>The colour ("#RRGGBB") behind the initial.</summary>
        string AvatarBgdColor { get; }
        string Password { get; set; }
        string AutomaticLoginId { get; set; }
        ILoginSettings LoginSettings { get; set; }
        ClientAppInfo ClientAppInfo { get; set; }

        bool IsUserLoggedIn { get; }
        bool IsAnonymouslyLoggedIn { get; }
        /// <summary>True from a failed sign-in until the next successful one.</summary>
        bool HasLoginFailed { get; }
        /// <summary>True while a sign-in request is on its way.</summary>
        bool IsRetrievingToken { get; }
        /// <summary>The server's answer to the last sign-in.</summary>
        CreateSecurityTokenResult LoginResponse { get; }
        int AccountId { get; }

        /// <summary>Signs in with UserName and Password.</summary>
        void Login();
        /// <summary>Signs in with the automatic login id of the login settings, if there is one.</summary>
        void TryAutomaticLogin();
        void TryExternalLogin(ExternalLoginInfo externalLoginInfo);
        void Logout();
    }
}
