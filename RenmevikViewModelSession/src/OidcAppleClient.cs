/*
 * Runs an OIDC login against the Apple authority using the flow of the OidcIdentityClient base
 * class. GetAuthenticationOptionsAsync builds the options from m_clientId, m_redirectUri and
 * WebAuthenticator, then fills ProviderInformation from a single discovery fetch. After a
 * successful login, AuthenticateAsync uses the access token to request a user profile and copies
 * its mail and id into externalLoginInfo.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renmevik.DCPSecurity.Base;
using IdentityModel.Client;
using IdentityModel.OidcClient;
using Newtonsoft.Json.Linq;
using System.Net.Http.Json;

namespace Renmevik.ViewModel.Session
{
    public class OidcAppleClient : OidcIdentityClient
    {
        private string m_appleAuthority = "https://appleid.apple.com";
        private string m_msGraphEndpoint = "https://graph.microsoft.com/v1.0/";
        private string m_msGraphMe = "me";

        public override async Task<bool> AuthenticateAsync(ExternalLoginInfo externalLoginInfo)
        {
            CheckConfiguration(false);

            LoginResult? loginResult = await LoginAsync();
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
            // JObject.Value returns null for a missing property, so an absent field leaves the
            // matching value null rather than throwing.
            externalLoginInfo.UserEmail = user.Value<string>("mail");
            externalLoginInfo.UserId = user.Value<string>("id");

            return true;
        }

        protected override async Task<OidcClientOptions> GetAuthenticationOptionsAsync()
        {
            // Both discovery refresh flags are off, so the client relies on the
            // ProviderInformation set below instead of fetching metadata again.
            OidcClientOptions oidcOptions = new()
            {
                Authority = m_appleAuthority,
                Scope = "openid",
                ClientId = m_clientId,
                RedirectUri = new System.Uri(m_redirectUri).AbsoluteUri,
                Browser = WebAuthenticator,
                RefreshDiscoveryDocumentForLogin = false,
                RefreshDiscoveryOnSignatureFailure = false,
                LoadProfile = true
            };

            var disco = await GetDiscoveryDocument();

            // Copying the discovery data here makes the login use exactly these endpoints, keys
            // and token authentication methods.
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
            // Issuer and endpoint validation are on, so discovery fails if the document's issuer
            // or endpoints do not match the authority address.
            return new DiscoveryDocumentRequest
            {
                Address = m_appleAuthority,
                Policy = new DiscoveryPolicy
                {
                    ValidateIssuerName = true,
                    ValidateEndpoints = true
                }
            };
        }
    }
}
