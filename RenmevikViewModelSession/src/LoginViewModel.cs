/*
 * Wraps the session manager for sign-in screens. Login, TryAutomaticLogin and TryExternalLogin
 * mark the view model as retrieving a token and pass the request on, and the manager's LoggedIn,
 * LoginFailed and LoggedOut events end that state and update HasLoginFailed, the settings and the
 * notifications. User details such as email and avatar are read live from the manager's UserInfo,
 * so they are null or false whenever no user info exists. The login settings object, when set,
 * supplies the first user name and holds the automatic login id that TryAutomaticLogin uses and
 * Logout clears.
 */
using System;
using Renmevik.Common;
using Renmevik.DCPSecurity.Base;
using Renmevik.Model.Session;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Implements ILoginViewModel over the session manager of a session context. A successful
    /// sign-in stores the user name, automatic login id and account in the login settings; a
    /// sign-in that the server refused drops the stored automatic login id.
    /// </summary>
    public class LoginViewModel : DisposableViewModelBase, ILoginViewModel
    {
        public LoginViewModel(ISessionContext sessionContext)
        {
            m_sessionContext = Guard.ArgumentNull("sessionContext", sessionContext);
            // The manager is required, because every property and handler below dereferences it
            // without a null test.
            m_sessionManager = Guard.ArgumentNull("sessionContext.SessionManager", sessionContext.SessionManager);
            m_sessionManager.LoggedIn += SessionManager_LoggedIn;
            m_sessionManager.LoginFailed += SessionManager_LoginFailed;
            // These subscriptions last for the object's whole life; DisposeDerived removes all
            // three.
            m_sessionManager.LoggedOut += SessionManager_LoggedOut;
        }

        protected override void DisposeDerived()
        {
            m_sessionManager.LoggedIn -= SessionManager_LoggedIn;
            m_sessionManager.LoginFailed -= SessionManager_LoginFailed;
            m_sessionManager.LoggedOut -= SessionManager_LoggedOut;
            base.DisposeDerived();
        }

        #region Properties

        public string UserName
        {
            get { return m_userName; }
            set
            {
                if (m_userName == value)
                    return;
                m_userName = value;
                RaisePropertyChanged("UserName");
            }
        }

        public string Email
        {
            get { return m_sessionManager.UserInfo != null ? m_sessionManager.UserInfo.Email : null; }
        }

        public bool HasDefaultAvatar
        {
            // False when signed out, since there is then no user info; true only for a known user
            // with an empty avatar URL.
            get { return m_sessionManager.UserInfo != null && string.IsNullOrEmpty(m_sessionManager.UserInfo.AvatarUrl); }
        }

        public string AvatarUrl
        {
            get { return m_sessionManager.UserInfo != null ? m_sessionManager.UserInfo.AvatarUrl : null; }
        }

        public string AvatarInitial
        {
            get
            {
                UserInfo userInfo = m_sessionManager.UserInfo;
                // The user name is preferred, with the email as fallback: an empty user name and
                // an email starting with 'k' give 'K'; no user info, or both empty, gives null.
                string name = userInfo == null ? null : (!string.IsNullOrEmpty(userInfo.UserName) ? userInfo.UserName : userInfo.Email);
                return string.IsNullOrEmpty(name) ? null : name.Substring(0, 1).ToUpperInvariant();
            }
        }

        public string AvatarBgdColor
        {
            get { return m_sessionManager.UserInfo != null ? m_sessionManager.UserInfo.AvatarBackgroundColor : null; }
        }

        public string Password
        {
            get { return m_password; }
            set
            {
                if (m_password == value)
                    return;
                m_password = value;
                RaisePropertyChanged("Password");
            }
        }

        public string AutomaticLoginId
        {
            get { return LoginSettings != null ? LoginSettings.AutomaticLoginId : null; }
            set
            {
                // Without login settings the id can be neither read nor stored; an unchanged id
                // raises nothing.
                if (LoginSettings == null || LoginSettings.AutomaticLoginId == value)
                    return;
                LoginSettings.AutomaticLoginId = value;
                RaisePropertyChanged("AutomaticLoginId");
            }
        }

        public ILoginSettings LoginSettings
        {
            get { return m_loginSettings; }
            set
            {
                m_loginSettings = value;
                // A user name already typed or set wins over the stored one; the field is written
                // directly, so no UserName change is raised for it.
                if (m_loginSettings != null && string.IsNullOrEmpty(m_userName))
                    m_userName = m_loginSettings.Username;
                RaisePropertyChanged("LoginSettings");
            }
        }

        public ClientAppInfo ClientAppInfo { get; set; }

        public bool IsUserLoggedIn
        {
            get { return m_sessionManager.IsUserLoggedIn; }
        }

        /// <summary>Signed in to an account that has no user name.</summary>
        public bool IsAnonymouslyLoggedIn
        {
            get { return m_sessionManager.IsUserLoggedIn && m_sessionManager.UserInfo != null && string.IsNullOrEmpty(m_sessionManager.UserInfo.UserName); }
        }

        public bool HasLoginFailed
        {
            get { return m_hasLoginFailed; }
            private set
            {
                if (m_hasLoginFailed == value)
                    return;
                m_hasLoginFailed = value;
                RaisePropertyChanged("HasLoginFailed");
            }
        }

        public bool IsRetrievingToken
        {
            get { return m_isRetrievingToken; }
            private set
            {
                if (m_isRetrievingToken == value)
                    return;
                m_isRetrievingToken = value;
                RaisePropertyChanged("IsRetrievingToken");
            }
        }

        public CreateSecurityTokenResult LoginResponse
        {
            get { return m_sessionManager.LoginResponse; }
        }

        /// <summary>The signed-in account; else the one of the login settings; else -1.</summary>
        public int AccountId
        {
            get
            {
                if (m_sessionManager.UserInfo != null)
                    return m_sessionManager.UserInfo.AccountId;
                return m_loginSettings != null ? m_loginSettings.AccountId : -1;
            }
        }

        #endregion

        #region Sign-in

        public void Login()
        {
            // The flags are set before the manager is called, so an outcome event raised even
            // during the call has the last word on them.
            HasLoginFailed = false;
            IsRetrievingToken = true;
            m_sessionManager.Login(UserName, Password, ClientAppInfo);
        }

        public void TryAutomaticLogin()
        {
            string automaticLoginId = AutomaticLoginId;
            // Without a stored id nothing happens: no flags change and no request is sent.
            if (string.IsNullOrEmpty(automaticLoginId))
                return;

            HasLoginFailed = false;
            IsRetrievingToken = true;
            m_sessionManager.Login(new AutomaticLoginInfo { AutomaticLoginId = automaticLoginId, ClientAppInfo = ClientAppInfo });
        }

        public void TryExternalLogin(ExternalLoginInfo externalLoginInfo)
        {
            Guard.ArgumentNull("externalLoginInfo", externalLoginInfo);
            // The caller's object is changed in place, and only when it brought no client info of
            // its own.
            if (externalLoginInfo.ClientAppInfo == null)
                externalLoginInfo.ClientAppInfo = ClientAppInfo;

            HasLoginFailed = false;
            IsRetrievingToken = true;
            m_sessionManager.Login(externalLoginInfo);
        }

        public void Logout()
        {
            // Cleared first, through the setter, so a later TryAutomaticLogin finds no id; this
            // also removes the id from the login settings.
            AutomaticLoginId = null;
            m_sessionManager.Logout();
        }

        private void SessionManager_LoggedIn(object sender, EventArgs e)
        {
            UserInfo userInfo = m_sessionManager.UserInfo;
            if (m_loginSettings != null)
            {
                if (userInfo != null)
                {
                    // The settings take the signed-in user's name, account and personal channel
                    // for the next start.
                    m_loginSettings.Username = userInfo.UserName;
                    m_loginSettings.AccountId = userInfo.AccountId;
                    m_loginSettings.PersonalChannelId = userInfo.PersonalChannelId;
                }
                CreateSecurityTokenResult response = m_sessionManager.LoginResponse;
                // A response without an automatic login id leaves the stored one in place.
                if (response != null && !string.IsNullOrEmpty(response.AutomaticLoginId))
                    m_loginSettings.AutomaticLoginId = response.AutomaticLoginId;
            }
            if (userInfo != null)
                UserName = userInfo.UserName;

            HasLoginFailed = false;
            IsRetrievingToken = false;
            RaisePropertyChanged("Email");
            RaiseSessionStateChanged();
            RaisePropertyChanged("AccountId");
        }

        private void SessionManager_LoginFailed(object sender, CreateSecurityTokenResult loginResponse, Exception exception)
        {
            // A refusal by the server (no exception) makes the stored automatic login id useless.
            if (exception == null && m_loginSettings != null)
                m_loginSettings.AutomaticLoginId = null;

            // IsRetrievingToken is cleared in both outcome handlers, so the busy state ends
            // whichever way the attempt goes.
            HasLoginFailed = true;
            IsRetrievingToken = false;
            RaisePropertyChanged("LoginResponse");
            RaiseSessionStateChanged();
        }

        private void SessionManager_LoggedOut(object sender)
        {
            // Only the password is cleared on sign-out; the user name stays for the next sign-in.
            Password = string.Empty;
            RaisePropertyChanged("Email");
            RaiseSessionStateChanged();
            RaisePropertyChanged("AccountId");
        }

        /// <summary>
        /// Raises IsUserLoggedIn and IsAnonymouslyLoggedIn when they changed since last raised: the
        /// application controller navigates on each (a refused sign-in changes neither).
        /// </summary>
        private void RaiseSessionStateChanged()
        {
            // Both remembered values start false: a sign-in with a user name raises IsUserLoggedIn
            // only, an anonymous one raises both, and once the manager reports signed out, the
            // next call raises whichever were true.
            if (m_wasUserLoggedIn != IsUserLoggedIn)
            {
                m_wasUserLoggedIn = IsUserLoggedIn;
                RaisePropertyChanged("IsUserLoggedIn");
            }
            if (m_wasAnonymouslyLoggedIn != IsAnonymouslyLoggedIn)
            {
                m_wasAnonymouslyLoggedIn = IsAnonymouslyLoggedIn;
                RaisePropertyChanged("IsAnonymouslyLoggedIn");
            }
        }

        #endregion

        private readonly ISessionContext m_sessionContext;
        private readonly ISessionManager m_sessionManager;
        private ILoginSettings m_loginSettings;
        private string m_userName;
        private string m_password;
        private bool m_hasLoginFailed;
        private bool m_isRetrievingToken;
        /// <summary>
        /// The last values raised by RaiseSessionStateChanged, compared with the live ones so that
        /// unchanged states raise nothing.
        /// </summary>
        private bool m_wasUserLoggedIn;
        private bool m_wasAnonymouslyLoggedIn;
    }
}
