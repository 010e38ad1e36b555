/*
 * Builds an external sign-in link (social, organisation or universal) with
 * AuthenticationLinkBuilder, opens it through the supplied IBrowserAuthenticationSession and
 * returns the "alid" value from the result. BrowserSession and the static CallbackUrl must both be
 * set before any public Authenticate method runs; CheckConfiguration logs and throws
 * InvalidOperationException otherwise. The callback URI and default Organisation are static and
 * shared by all instances, while the production flag and logger belong to each instance.
 * Cancellation passes through unchanged; every other failure is logged and rethrown as a plain
 * Exception whose message carries the original reason.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Web;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Use this client for external authentication for our Relay Application, e.g UAP or License#/Org#.
    /// This client doesn't use OIDC as it's specific to the Renmevik tv relay application.
    /// </summary>
    public class BraletecTvRelayIdentityClient
    {
        /// <summary>
        /// Url of the relay application where the external authentication service will redirect us once
        /// the user is logged in.
        /// </summary>
        public static string CallbackUrl
        {
            get
            {
                // Reading before the setter has run throws NullReferenceException, because
                // m_callbackUri starts as null.
                return m_callbackUri.AbsoluteUri;
            }

            set
            {
                if (value.Any(char.IsUpper))
                {
                    throw new ArgumentException("BraletecTvRelayIdentityClient: CallbackUrl should not contain upper-case character");
                }

                // The Uri constructor throws UriFormatException for relative or malformed strings,
                // so only absolute URLs are stored.
                m_callbackUri = new Uri(value);
            }
        }

        /// <summary>
        /// Gets or sets the native browser session used for authentication.
        /// BrowserSession should be initialized before launching the authentication process by calling any of the
        /// exposed authentication methods (e.g. OrganisationAuthenticateAsync)
        /// </summary>
        /// <value>
        /// The browser authentication session.
        /// </value>
        public IBrowserAuthenticationSession BrowserSession { get; set; }

        /// <summary>
        /// Fallback organisation for OrganisationAuthenticateAsync when the caller passes null or
        /// empty; being static, it is shared by every instance.
        /// </summary>
        public static string Organisation { get; set; }

        /// <summary>
        /// isProduction is handed to a new AuthenticationLinkBuilder on every call; a null logger
        /// is passed to LogHelper as is.
        /// </summary>
        public BraletecTvRelayIdentityClient(bool isProduction = true, IComponentLogger logger = null)
        {
            m_isProduction = isProduction;
            m_logger = logger;
        }

        public async Task<string> SocialAuthenticateAsync(AuthenticationIdentityProviderEnum socialIdp, object clientdata = null)
        {
            // Validating first makes a missing session or callback fail with a clear
            // InvalidOperationException before any link is built.
            CheckConfiguration();

            AuthenticationLinkBuilder linkBuilder = new(m_isProduction);
            string targetUrl = linkBuilder.BuildSocialAuthenticationLink(socialIdp, CallbackUrl);

            string autoLoginId = await AuthenticateAsync(new Uri(targetUrl), clientdata);
            return autoLoginId;
        }

        public async Task<string> OrganisationAuthenticateAsync(string organisation = null, object clientdata = null)
        {
            CheckConfiguration();

            // For example, organisation "" with Organisation set to "org1" gives "org1"; if both
            // are empty, that empty or null value goes to the builder unchanged.
            string orgId = (string.IsNullOrEmpty(organisation)) ? Organisation : organisation;
                
            AuthenticationLinkBuilder linkBuilder = new(m_isProduction);
            string targetUrl = linkBuilder.BuildOrganizationAuthenticationLink(orgId, CallbackUrl);
            
            string autoLoginId = await AuthenticateAsync(new Uri(targetUrl), clientdata);
            return autoLoginId;
        }

        public async Task<string> UniversalAuthenticateAsync(Guid productCode, bool showSignUp = false, object clientdata = null)
        {
            CheckConfiguration();

            AuthenticationLinkBuilder linkBuilder = new(m_isProduction);
            string targetUrl = null;
            // showSignUp chooses between the account-creation link and the login link; both carry
            // the product code and the callback URL.
            if (showSignUp)
            {
                targetUrl = linkBuilder.BuildFullCreateAccountAuthenticationLink(productCode, CallbackUrl);
            }
            else
            {
                targetUrl = linkBuilder.BuildFullLoginAuthenticationLink(productCode, CallbackUrl);
            }

            string autoLoginId = await AuthenticateAsync(new Uri(targetUrl), clientdata);
            return autoLoginId;
        }

        /******************************************************************************************
         * Private methods
         * 
         */
        private async Task<string> AuthenticateAsync(Uri targetUri, object clientdata = null)
        {
            try
            {
                LogHelper.LogInfo(m_logger, "BraletecTvRelayIdentityClient: launching authentication with target = " + targetUri.AbsoluteUri + " and callback = " + m_callbackUri.AbsoluteUri);

                // clientdata is forwarded untouched; the session reports the redirect result as a
                // string dictionary.
                IDictionary<string, string> result = await BrowserSession.RunAuthenticationSession(targetUri, m_callbackUri, clientdata);

                // A null result and a missing key are both treated as failure; the exception is
                // caught below and wrapped.
                if (result == null || !result.ContainsKey("alid"))
                {
                    throw new Exception("The automatic login id is missing in the redirect url.");
                }

                var autoLoginId = result["alid"];
                // A present but empty value is also rejected, so callers only ever receive a
                // non-empty id.
                if (String.IsNullOrEmpty(autoLoginId))
                {
                    throw new Exception("The automatic login id is ill-formed. Original value = " + result["alid"]);
                }

                LogHelper.LogInfo(m_logger, "BraletecTvRelayIdentityClient: Authentication completed successfully");

                return autoLoginId;
            }
            catch (TaskCanceledException)
            {
                // The user did not complete her authentication - let the caller handle this case
                throw;
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception whose message prefixes the original reason; the
                // original exception object is not attached to it.
                var wrapEx = new Exception("BraletecTvRelayIdentityClient: Authentication failed. Reason: " + ex.Message);
                LogHelper.LogException(m_logger, wrapEx);
                throw wrapEx;
            }
        }

        private void CheckConfiguration()
        {
            // BrowserSession is checked before the callback, so when both are missing only the
            // session error is reported.
            if (BrowserSession == null)
            {
                var ex = new InvalidOperationException("BraletecTvRelayIdentityClient: BrowserSession should be initialized before starting authentication");
                LogHelper.LogException(m_logger, ex);
                throw ex;
            }

            if (m_callbackUri == null)
            {
                var ex = new InvalidOperationException("BraletecTvRelayIdentityClient: CallbackUrl should be initialized before starting authentication");
                LogHelper.LogException(m_logger, ex);
                throw ex;
            }
        }

        private bool m_isProduction = true;
        private IComponentLogger m_logger = null;
        /// <summary>
        /// Static, so setting CallbackUrl once affects every instance and every later
        /// authentication.
        /// </summary>
        private static Uri m_callbackUri = null;
    }
}
