/*
 * Runs an OIDC sign-in against the back end's identity provider without a real browser, then uses
 * its result to sign in to the app. StandInOidcClient builds its OidcClient options from a single
 * discovery fetch at the provider's issuer. SignInPageBrowser answers the authorize request by
 * posting credentials and handing back the redirect it gets. AuthenticateAsync copies the identity
 * token's sub and email claims into an ExternalLoginInfo, which the first test passes to
 * LoginViewModel.TryExternalLogin. Every test in the BackEnd collection shares one BackEndFixture,
 * so each test seeds its own provider user and account before it signs in.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.Client;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using Renmevik.DCPSecurity.Base;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Session
{
    /// <summary>
    /// An OIDC client of 029's kind (as OidcOktaClient, over OidcIdentityClient) whose provider is
    /// the stand-in's sign-in service.
    /// </summary>
    public class StandInOidcClient : OidcIdentityClient
    {
        /// <summary>
        /// The provider's issuer address. It is the options Authority and also the discovery
        /// address, so both point at the same server.
        /// </summary>
        private readonly string m_standInAuthority;

        public StandInOidcClient(string authority)
        {
            m_standInAuthority = authority;
        }

        public override async Task<bool> AuthenticateAsync(ExternalLoginInfo externalLoginInfo)
        {
            CheckConfiguration();
            LoginResult loginResult = await LoginAsync();
            // When CheckLoginResult says no, the method returns false before touching
            // externalLoginInfo, so the caller's object keeps whatever it held.
            if (!CheckLoginResult(loginResult))
                return false;

            // The claims are read by indexer, so the identity token must carry both email and sub;
            // the first test asserts that they come back as UserEmail and UserId.
            IDictionary<string, string> claims = ExtractClaimsFromToken(loginResult.IdentityToken);
            // ProviderName is always the microsoft value here, whatever issued the token. The
            // tests link their accounts under that same provider number.
            externalLoginInfo.ProviderName = ExternalLoginProviderEnum.microsoft;
            externalLoginInfo.UserEmail = claims["email"];
            externalLoginInfo.UserId = claims["sub"];
            return true;
        }

        protected override async Task<OidcClientOptions> GetAuthenticationOptionsAsync()
        {
            // new Uri throws UriFormatException when the configured redirect URI is malformed.
            // ProviderInformation is filled below from one discovery response, so the client is
            // told not to fetch discovery again at login or after a signature failure.
            var options = new OidcClientOptions
            {
                Authority = m_standInAuthority,
                Scope = "openid profile email",
                ClientId = m_clientId,
                RedirectUri = new Uri(m_redirectUri).AbsoluteUri,
                Browser = WebAuthenticator,
                RefreshDiscoveryDocumentForLogin = false,
                RefreshDiscoveryOnSignatureFailure = false,
                LoadProfile = true,
            };
            // Copies the endpoints and the key set of the fetched document into
            // ProviderInformation. The token endpoint authentication methods come from the
            // document's supported list.
            DiscoveryDocumentResponse disco = await GetDiscoveryDocument();
            options.ProviderInformation = new ProviderInformation
            {
                IssuerName = disco.Issuer,
                KeySet = disco.KeySet,
                AuthorizeEndpoint = disco.AuthorizeEndpoint,
                TokenEndpoint = disco.TokenEndpoint,
                EndSessionEndpoint = disco.EndSessionEndpoint,
                UserInfoEndpoint = disco.UserInfoEndpoint,
                TokenEndPointAuthenticationMethods = disco.TokenEndpointAuthenticationMethodsSupported,
            };
            return options;
        }

        protected override DiscoveryDocumentRequest GetDiscoveryDocumentRequest()
        {
            // The policy turns off the issuer name, endpoint and HTTPS checks. This lets discovery
            // accept a plain HTTP issuer, and endpoints that those checks would otherwise reject.
            return new DiscoveryDocumentRequest
            {
                Address = m_standInAuthority,
                Policy = new DiscoveryPolicy { ValidateIssuerName = false, ValidateEndpoints = false, RequireHttps = false },
            };
        }
    }

    /// <summary>Plays the user at the sign-in page: posts the name and password and follows nothing.</summary>
    public class SignInPageBrowser : IBrowser
    {
        private readonly string m_userName;
        private readonly string m_password;

        public SignInPageBrowser(string userName, string password)
        {
            m_userName = userName;
            m_password = password;
        }

        /// <summary>
        /// Answers the authorize request with one POST of the username and password form fields to
        /// StartUrl. The reply is judged by its status code alone.
        /// </summary>
        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            // With AllowAutoRedirect off, the 302 is not followed and its Location, the app's
            // redirect URI with the provider's query, can be returned as the response.
            using (var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = m_userName, ["password"] = m_password });
                HttpResponseMessage response = await http.PostAsync(options.StartUrl, form, cancellationToken);
                // Redirect and Found are both 302, so only 302 counts as a success. A 200 sign-in
                // page comes back as HttpError with Error set to "OK", and a 303 comes back as
                // HttpError too.
                if (response.StatusCode != HttpStatusCode.Redirect && response.StatusCode != HttpStatusCode.Found)
                    return new BrowserResult { ResultType = BrowserResultType.HttpError, Error = response.StatusCode.ToString() };
                // A 302 is reported as Success even when the provider redirects with an error in
                // the query. The wrong-password test depends on that error reaching the caller.
                return new BrowserResult { ResultType = BrowserResultType.Success, Response = response.Headers.Location.ToString() };
            }
        }
    }

    /// <summary>
    /// Receives the BackEnd collection's shared fixture, and runs one test at a time with the other
    /// classes of that collection.
    /// </summary>
    [Collection("BackEnd")]
    public class ExternalSignInTests
    {
        private readonly BackEndFixture m_backEnd;

        public ExternalSignInTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>
        /// The client ID and redirect URI go in through Configuration under the base class's keys.
        /// Each client gets its own browser, which carries the credentials to post.
        /// </summary>
        private StandInOidcClient CreateClient(string userName, string password)
        {
            return new StandInOidcClient(m_backEnd.Server.IdentityProvider.Issuer)
            {
                Configuration = new Dictionary<string, object> { [OidcIdentityClient.ClientIdKey] = "renmevik-app", [OidcIdentityClient.RedirectUriKey] = "renmevik://signin" },
                WebAuthenticator = new SignInPageBrowser(userName, password),
            };
        }

        [Fact]
        public async Task AUserSignedInAtTheProviderSignsInToTheAccountLinkedToIt()
        {
            // Seeds a provider user with subject idp-41. The app account below has a different
            // password and links the microsoft provider number to that subject, so signing in must
            // succeed without the account password.
            await m_backEnd.AdminAsync("idp-users", new { Subject = "idp-41", Email = "quin@example.org", Password = "idp-pw" }, null);
            await m_backEnd.CreateAccountAsync("quin@example.org", "other-pw",
                new object[] { new { Provider = (int)ExternalLoginProviderEnum.microsoft, UserId = "idp-41" } });
            var info = new ExternalLoginInfo();

            // The provider step alone: the sub claim comes back as the seeded subject, and the
            // email claim as the email.
            Assert.True(await CreateClient("quin@example.org", "idp-pw").AuthenticateAsync(info));
            Assert.Equal("idp-41", info.UserId);
            Assert.Equal("quin@example.org", info.UserEmail);

            TestSessionContext session = m_backEnd.CreateSession();
            var login = new LoginViewModel(session) { LoginSettings = new TestLoginSettings() };
            // The back end finds the account through the provider and UserId, and the session's
            // UserName is that account's name.
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, () => login.TryExternalLogin(info)));
            Assert.Equal("quin@example.org", session.SessionManager.UserInfo.UserName);
        }

        [Fact]
        public async Task AWrongPasswordAtTheProviderEndsTheSignInWithItsError()
        {
            await m_backEnd.AdminAsync("idp-users", new { Subject = "idp-42", Email = "rae@example.org", Password = "idp-pw" }, null);

            // Assert.ThrowsAsync<Exception> matches the exact type only, so a more derived
            // exception would fail the test. The message must carry the provider's access_denied
            // error.
            Exception error = await Assert.ThrowsAsync<Exception>(() => CreateClient("rae@example.org", "wrong").AuthenticateAsync(new ExternalLoginInfo()));
            Assert.Contains("access_denied", error.Message);
        }
    }
}
