/*
 * Signs a user in with Facebook on top of the OidcIdentityClient helpers. AuthenticateAsync checks
 * configuration and runs the interactive OIDC login. It then uses the access token for a Graph
 * request, whose JSON supplies the email and id written into the ExternalLoginInfo. The options
 * come from one discovery fetch aimed at the Facebook authority, with the token endpoint replaced.
 */
using IdentityModel.OidcClient;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Renmevik.DCPSecurity.Base;
using IdentityModel.Client;
using Newtonsoft.Json.Linq;

namespace Renmevik.ViewModel.Session
{
  public class OidcFacebookClient : OidcIdentityClient
  {
    #region constants

    private string m_fbAuthority = "https://www.facebook.com";
    private string m_fbGraphEndpoint = "https://graph.facebook.com/";
    private string m_fbGraphMe = "me?fields=email";

    #endregion

    #region members


    #endregion

    #region implementation details

    public async override Task<bool> AuthenticateAsync(ExternalLoginInfo externalLoginInfo)
    {
      // Check configuration
      CheckConfiguration();

      // Authenticate
      LoginResult loginResult = await LoginAsync();
      // A cancelled login returns false; any other login error has already thrown inside
      // CheckLoginResult.
      if(!CheckLoginResult(loginResult))
        return false;

      // Extract Claims from ID token
      IDictionary<string, string> claims = ExtractClaimsFromToken(loginResult.IdentityToken);

      // Retrieve user email and id
      var userInfo = await GetGraphUserInformationAsync(loginResult.AccessToken, m_fbGraphEndpoint, m_fbGraphMe);
      JObject userInfoJson = JObject.Parse(userInfo);

      // Returns info
      externalLoginInfo.ProviderName = ExternalLoginProviderEnum.Facebook;
      // Value<string> yields null for a missing field rather than throwing, so UserEmail or UserId
      // can end up null.
      externalLoginInfo.UserEmail = userInfoJson.Value<string>("email");
      externalLoginInfo.UserId = userInfoJson.Value<string>("id");

      return true;
    }

    protected async override Task<OidcClientOptions> GetAuthenticationOptionsAsync()
    {
      // Discovery refresh and profile loading are turned off. Provider information is filled in
      // below from a single discovery fetch, and user data comes from the Graph call instead.
      OidcClientOptions oidcOptions = new OidcClientOptions()
      {
        Authority = m_fbAuthority,
        Scope = "openid public_profile email",
        ClientId = m_clientId,
        RedirectUri = (new Uri(m_redirectUri)).AbsoluteUri,
        Browser = WebAuthenticator,
        RefreshDiscoveryDocumentForLogin = false,
        RefreshDiscoveryOnSignatureFailure = false,
        LoadProfile = false
      };

      // Get discovery document
      DiscoveryDocumentResponse doc = await GetDiscoveryDocument();

      // Every endpoint comes from the discovery document except the token endpoint, which is set
      // to a fixed Graph address.
      oidcOptions.ProviderInformation = new ProviderInformation()
      {
        IssuerName = doc.Issuer,
        KeySet = doc.KeySet,
        AuthorizeEndpoint = doc.AuthorizeEndpoint,
        TokenEndpoint = "https://graph.facebook.com/oauth/access_token",
        EndSessionEndpoint = doc.EndSessionEndpoint,
        UserInfoEndpoint = doc.UserInfoEndpoint,
        TokenEndPointAuthenticationMethods = doc.TokenEndpointAuthenticationMethodsSupported
      };
      return oidcOptions;
    }

    protected override DiscoveryDocumentRequest GetDiscoveryDocumentRequest()
    {
      DiscoveryDocumentRequest req = new DiscoveryDocumentRequest();

      req.Address = m_fbAuthority;
      // The discovery policy checks endpoints against the authority's host; the extra base address
      // lets endpoints on the other host pass validation.
      req.Policy = new DiscoveryPolicy()
      {
        AdditionalEndpointBaseAddresses = new List<string> { "https://facebook.com" }
      };

      return req;
    }

    #endregion
  }
}
