/*
 * Runs an OIDC login against the Microsoft identity platform using the flow of the
 * OidcIdentityClient base class. Discovery targets the configured tenant, or "common" when none is
 * set. The options request Graph scopes alongside the OpenID ones. After a successful login, the
 * user's email and object id are read from the ID token claims, and a Graph "me" request is also
 * made with the access token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renmevik.DCPSecurity.Base;
using IdentityModel.Client;
using IdentityModel.OidcClient;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json.Linq;
using System.Net.Http.Json;

namespace Renmevik.ViewModel.Session
{
    public class OidcMicrosoftClient : OidcIdentityClient
    {
        private string m_msAuthority = "https://login.microsoftonline.com";
        private string m_msGraphEndpoint = "https://graph.microsoft.com/v1.0/";
        private string m_msGraphMe = "me";

        public override async Task<bool> AuthenticateAsync(ExternalLoginInfo externalLoginInfo)
        {
            CheckConfiguration(false);

            LoginResult loginResult = await LoginAsync();
            // A failed or null login returns false and leaves externalLoginInfo untouched.
            if (!CheckLoginResult(loginResult))
            {
                return false;
            }

            IDictionary<string, string> jwtUserInfo = ExtractClaimsFromToken(loginResult.IdentityToken);

            if (loginResult?.User?.Claims != null)
            {
                foreach (var claim in loginResult.User.Claims)
                {
                    System.Console.WriteLine("User info - " + claim.Type + ": " + claim.Value);
                }
            }

            string userInfo = await GetGraphUserInformationAsync(loginResult.AccessToken, m_msGraphEndpoint, m_msGraphMe);
            JObject user = JObject.Parse(userInfo);

            externalLoginInfo.ProviderName = DCPSecurity.Base.ExternalLoginProviderEnum.microsoft;
            // Values come from the ID token claims rather than the Graph response; a dictionary
            // indexer throws KeyNotFoundException if the "email" or "oid" claim is absent.
            externalLoginInfo.UserEmail = jwtUserInfo["email"];
            externalLoginInfo.UserId = jwtUserInfo["oid"];

            return true;
        }

        protected override async Task<OidcClientOptions> GetAuthenticationOptionsAsync()
        {
            // The scope adds user.read and mail.read to openid, profile and email, so the access
            // token can be used for the Graph request made after login.
            OidcClientOptions oidcOptions = new()
            {
                Authority = m_msAuthority,
                Scope = "openid profile email user.read mail.read",
                ClientId = m_clientId,
                RedirectUri = new System.Uri(m_redirectUri).AbsoluteUri,
                Browser = WebAuthenticator,
                RefreshDiscoveryDocumentForLogin = false,
                RefreshDiscoveryOnSignatureFailure = false,
                LoadProfile = true
            };

            // Discovery is fetched once here; with the refresh flags off, ProviderInformation is
            // the only metadata the login uses.
            var disco = await GetDiscoveryDocument();

            oidcOptions.ProviderInformation = new()
            {
                IssuerName = disco.Issuer,
                KeySet = disco.KeySet,
                AuthorizeEndpoint = disco.AuthorizeEndpoint,
                TokenEndpoint = disco.TokenEndpoint,
                EndSessionEndpoint = disco.EndSessionEndpoint,
                UserInfoEndpoint = disco.UserInfoEndpoint,
                TokenEndPointAuthenticationMethods = disco.TokenEndpointAuthenticationMethodsSupported
            };

            return oidcOptions;
        }

        protected override DiscoveryDocumentRequest GetDiscoveryDocumentRequest()
        {
            var tenant = string.IsNullOrEmpty(m_tenant) ? "common" : m_tenant;

            // Issuer name and endpoint validation are turned off, so the discovery document is
            // accepted without checking them against this address.
            return new DiscoveryDocumentRequest
            {
                Address = string.Format("{0}/{1}/v2.0", m_msAuthority, tenant),
                Policy = new DiscoveryPolicy
                {
                    ValidateIssuerName = false,
                    ValidateEndpoints = false
                }
            };
        }
    }
}
