/*
 * Holds the local library's session state in bindable properties that the application sets from
 * outside. Each setter returns early on an equal value, so PropertyChanged is raised only for a
 * real change. Every sign-in and activation request throws NotSupportedException, and the events
 * tied to them have empty add and remove accessors, so their subscribers are dropped and never
 * called. Logout is the one working operation: it clears the token and the user, marks the session
 * signed out and raises LoggedOut.
 */
using System;
using Renmevik.Common;
using Renmevik.DCPSecurity.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.LocalSession
{
    /// <summary>
    /// The session of the local library (the local presenter context's). It does not sign in on
    /// its own: the application copies the remote session's login state, security token and user
    /// onto it, so local operations run under the same identity. Logout clears them.
    /// </summary>
    public class SessionManager : BindableObject, ISessionManager
    {
        #region Properties

        public string Server
        {
            get { return m_server; }
            set
            {
                // Strings compare by value here, so setting the same text again raises nothing.
                if (m_server == value)
                    return;
                m_server = value;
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
        /// The signed-in user, as the remote session reported it.
        /// </summary>
        public UserInfo UserInfo
        {
            get { return m_userInfo; }
            set
            {
                if (m_userInfo == value)
                    return;
                m_userInfo = value;
                RaisePropertyChanged("UserInfo");
            }
        }

        /// <summary>
        /// Always null: the local session sends no sign-in request.
        /// </summary>
        public CreateSecurityTokenResult LoginResponse
        {
            get { return null; }
        }

        /// <summary>
        /// Only stored; nothing in this class reads it.
        /// </summary>
        public LogoutStrategy LogoutStrategy { get; set; }

        #endregion

        #region Methods

        public void Login(string userName, string password, ClientAppInfo clientAppInfo)
        {
            throw new NotSupportedException("The local session follows the remote session's sign-in.");
        }

        public void Login(AutomaticLoginInfo automaticLoginInfo)
        {
            throw new NotSupportedException("The local session follows the remote session's sign-in.");
        }

        public void Login(ExternalLoginInfo externalLoginInfo)
        {
            throw new NotSupportedException("The local session follows the remote session's sign-in.");
        }

        public void Logout()
        {
            // Each setter raises its own PropertyChanged, in this order and only if its value
            // changes.
            SecurityToken = null;
            UserInfo = null;
            IsUserLoggedIn = false;

            // LoggedOut is raised on every call, even when the session was already signed out.
            if (LoggedOut != null)
                LoggedOut(this);
        }

        public void CreateActivation(string deviceId, string deviceName, Guid productId)
        {
            throw new NotSupportedException("Devices are activated through the remote session.");
        }

        #endregion

        #region Events

        /// <summary>
        /// The empty accessors discard any handler, since this session never signs in or activates
        /// a device itself.
        /// </summary>
        public event EventHandler LoggedIn { add { } remove { } }
        public event LoginFailedHandler LoginFailed { add { } remove { } }
        public event LoggedOutHandler LoggedOut;
        public event EventHandler<CreateActivationResult> CreateActivationResult { add { } remove { } }
        public event EventHandler<Exception> CreateActivationFailed { add { } remove { } }

        #endregion

        #region Fields

        /// <summary>
        /// The defaults are null and false, so a new session reads as signed out, with no server,
        /// token or user.
        /// </summary>
        string m_server;
        string m_securityToken;
        bool m_isUserLoggedIn;
        UserInfo m_userInfo;

        #endregion
    }
}
