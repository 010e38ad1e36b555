/*
 * Keeps one signed-in session with the back-end and raises events for each change to it. Server is
 * read from the shared WebServiceClientMobileAdapter at construction, and setting it writes back
 * there. Each Login overload creates a fresh WebServiceClient at the current Server, and all three
 * finish in OnLoginCompleted. That method either stores the token and user or calls ClearSession
 * and raises LoginFailed. Logout and CreateActivation both send the SecurityToken that the last
 * successful sign-in stored.
 */
using System;
using Renmevik.Common;
using Renmevik.DCPSecurity.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The session with the back-end, over WebServiceClient. Setting Server points every web
    /// service client of the application at it. A sign-in keeps the server's security token and
    /// user; a refused sign-in (status other than Success) or a failed call raises LoginFailed and
    /// leaves the session signed out.
    /// </summary>
    public class SessionManager : BindableObject, ISessionManager
    {
        /// <summary>
        /// Server starts from the adapter's current base URL, so the session and the adapter agree
        /// before anyone sets Server.
        /// </summary>
        public SessionManager(IFreezeManager freezeManager)
        {
            m_freezeManager = freezeManager;
            m_server = WebServiceClientMobileAdapter.ServerBaseUrl;
        }

        #region Properties

        public string Server
        {
            get { return m_server; }
            set
            {
                // Assigning the current value does nothing: the adapter is not written and no
                // PropertyChanged is raised.
                if (m_server == value)
                    return;
                m_server = value;
                // The adapter is updated before PropertyChanged is raised, so handlers that read
                // ServerBaseUrl already see the new address.
                WebServiceClientMobileAdapter.ServerBaseUrl = value;
                RaisePropertyChanged("Server");
            }
        }

        public string SecurityToken
        {
            get { return m_securityToken; }
            set
            {
                if (m_securityToken == value)
                    return;
                m_securityToken = value;
                RaisePropertyChanged("SecurityToken");
            }
        }

        public bool IsUserLoggedIn
        {
            get { return m_isUserLoggedIn; }
            set
            {
                if (m_isUserLoggedIn == value)
                    return;
                m_isUserLoggedIn = value;
                RaisePropertyChanged("IsUserLoggedIn");
            }
        }

        /// <summary>
        /// Raises PropertyChanged even when the value is unchanged, which is why ClearSession only
        /// assigns null when a user is set.
        /// </summary>
        public UserInfo UserInfo
        {
            get { return m_userInfo; }
            private set
            {
                m_userInfo = value;
                RaisePropertyChanged("UserInfo");
            }
        }

        /// <summary>
        /// Holds the last answer from the service, refused ones included, so a LoginFailed handler
        /// can read its status. It is null after a call that threw.
        /// </summary>
        public CreateSecurityTokenResult LoginResponse
        {
            get { return m_loginResponse; }
        }

        public LogoutStrategy LogoutStrategy { get; set; }

        #endregion

        #region Sign-in

        /// <summary>
        /// Nothing stops a second sign-in while one is pending; whichever completes last decides
        /// the session state.
        /// </summary>
        public void Login(string userName, string password, ClientAppInfo clientAppInfo)
        {
            WebServiceClient client = new WebServiceClient(Server);
            client.CreateSecurityTokenCompleted += (sender, e) => OnLoginCompleted(e);
            client.CreateSecurityTokenAsync(userName, password, clientAppInfo);
        }

        public void Login(AutomaticLoginInfo automaticLoginInfo)
        {
            WebServiceClient client = new WebServiceClient(Server);
            client.CreateSecurityTokenFromAutomaticLoginCompleted += (sender, e) => OnLoginCompleted(e);
            client.CreateSecurityTokenFromAutomaticLoginAsync(automaticLoginInfo);
        }

        public void Login(ExternalLoginInfo externalLoginInfo)
        {
            WebServiceClient client = new WebServiceClient(Server);
            client.CreateSecurityTokenFromExternalLoginCompleted += (sender, e) => OnLoginCompleted(e);
            client.CreateSecurityTokenFromExternalLoginAsync(externalLoginInfo);
        }

        public void Logout()
        {
            // The token is read before ClearSession nulls it. The delete request has no completion
            // handler, so its failure is never reported. LoggedOut is raised even if no one was
            // signed in.
            string securityToken = SecurityToken;
            if (!string.IsNullOrEmpty(securityToken))
                new WebServiceClient(Server).DeleteSecurityTokenAsync(securityToken);

            ClearSession();
            if (LoggedOut != null)
                LoggedOut(this);
        }

        private void OnLoginCompleted(AsyncCompletedEventArgs<CreateSecurityTokenResult> e)
        {
            if (e.Error != null)
            {
                // On a transport or service error, LoginFailed gets a null result and the
                // exception.
                m_loginResponse = null;
                ClearSession();
                if (LoginFailed != null)
                    LoginFailed(this, null, e.Error);
                return;
            }

            CreateSecurityTokenResult result = e.Result;
            m_loginResponse = result;
            // Status Success alone is not enough. For example, a Success result with an empty
            // SecurityToken still clears the session and raises LoginFailed(this, result, null).
            if (result == null || result.OperationStatusFromInt != CreateSecurityTokenOperationStatusEnum.Success || string.IsNullOrEmpty(result.SecurityToken))
            {
                ClearSession();
                if (LoginFailed != null)
                    LoginFailed(this, result, null);
                return;
            }

            // Token and user are set before IsUserLoggedIn becomes true, so a listener on
            // IsUserLoggedIn already finds both. LoggedIn is raised last.
            SecurityToken = result.SecurityToken;
            UserInfo = result.UserInfo;
            IsUserLoggedIn = true;
            if (LoggedIn != null)
                LoggedIn(this, EventArgs.Empty);
        }

        private void ClearSession()
        {
            SecurityToken = null;
            if (m_userInfo != null)
                UserInfo = null;
            IsUserLoggedIn = false;
        }

        public event EventHandler LoggedIn;
        public event LoginFailedHandler LoginFailed;
        public event LoggedOutHandler LoggedOut;

        #endregion

        #region Activation

        /// <summary>
        /// Sends the SecurityToken held now; when signed out that is null. An exception goes to
        /// CreateActivationFailed and a result goes to CreateActivationResult, never both.
        /// </summary>
        public void CreateActivation(string deviceId, string deviceName, Guid productId)
        {
            WebServiceClient client = new WebServiceClient(Server);
            client.CreateActivationCompleted += (sender, e) =>
            {
                if (e.Error != null)
                {
                    if (CreateActivationFailed != null)
                        CreateActivationFailed(this, e.Error);
                    return;
                }
                if (CreateActivationResult != null)
                    CreateActivationResult(this, e.Result);
            };
            client.CreateActivationAsync(deviceId, deviceName, productId, SecurityToken);
        }

        public event EventHandler<CreateActivationResult> CreateActivationResult;
        public event EventHandler<Exception> CreateActivationFailed;

        #endregion

        private readonly IFreezeManager m_freezeManager;
        private string m_server;
        private string m_securityToken;
        private bool m_isUserLoggedIn;
        private UserInfo m_userInfo;
        private CreateSecurityTokenResult m_loginResponse;
    }
}
