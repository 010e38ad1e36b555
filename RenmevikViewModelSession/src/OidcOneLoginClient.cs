/*
 * Signs a user in through a OneLogin tenant's OIDC endpoint and fills the login info's email and
 * id from the identity token's "email" and "sub" claims. OneLoginAuthority builds the tenant
 * address, and both the login options and the discovery request use it. AuthenticateAsync checks
 * the configuration, logs in, stops with false on a failed result, and otherwise reads the claims.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renmevik.DCPSecurity.Base;
using IdentityModel.Client;
using IdentityModel.OidcClient;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Signs a user in through a tenant's OneLogin OIDC endpoint.
    /// </summary>
    public class OidcOneLoginClient : OidcIdentityClient
    {
        private string m_oneLoginAuthority = "https://{0}.onelogin.com/oidc/2";

        public override async Task<bool> AuthenticateAsync(ExternalLoginInfo externalLoginInfo)
        {
            // Passes true, as this client builds its authority from m_tenant.
            CheckConfiguration(true);

            LoginResult loginResult = await LoginAsync();
            // A failed result returns false with externalLoginInfo left as the caller gave it.
            if (!CheckLoginResult(loginResult))
            {
                return false;
            }

            IDictionary<string, string> jwtUserInfo = ExtractClaimsFromToken(loginResult.IdentityToken);

            if (loginResult?.User?.Claims != null)
            {
                // Claims are only written to the console here. Nothing from this loop reaches
                // externalLoginInfo.
                foreach (var claim in loginResult.User.Claims)
                {
                    System.Console.WriteLine("User info - " + claim.Type + ": " + claim.Value);
                }
            }

            // A missing "email" or "sub" claim in the identity token throws KeyNotFoundException.
            externalLoginInfo.UserEmail = jwtUserInfo["email"];
            externalLoginInfo.UserId = jwtUserInfo["sub"];

            return true;
        }

        protected override async Task<OidcClientOptions> GetAuthenticationOptionsAsync()
        {
            // Discovery refresh stays off because the endpoints and key set are copied in manually
            // below. The scope requests only openid, profile and email, which are enough for the
            // claims read above.
            OidcClientOptions oidcOptions = new()
            {
                Authority = OneLoginAuthority,
                Scope = "openid profile email",
                ClientId = m_clientId,
                RedirectUri = new System.Uri(m_redirectUri).AbsoluteUri,
                Browser = WebAuthenticator,
                RefreshDiscoveryDocumentForLogin = false,
                RefreshDiscoveryOnSignatureFailure = false,
                LoadProfile = true
            };

            var disco = await GetDiscoveryDocument();

            // A discovery document missing an endpoint leaves that option null.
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
            // Discovery uses the tenant-built authority, with issuer and endpoint checks off.
            return new DiscoveryDocumentRequest
            {
                Address = OneLoginAuthority,
                Policy = new DiscoveryPolicy
                {
                    ValidateIssuerName = false,
                    ValidateEndpoints = false
                }
            };
        }

        /// <summary>
        /// The tenant replaces {0} as the first host label. For example, "demo" yields the demo
        /// host under the fixed /oidc/2 path, and a null tenant yields a host that starts with a
        /// dot.
        /// </summary>
        protected string OneLoginAuthority { get => string.Format(m_oneLoginAuthority, m_tenant); }
    }
}
