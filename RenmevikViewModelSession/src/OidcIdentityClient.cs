/*
 * Base for external OIDC sign-in clients. Configuration reads the client id, redirect URI and
 * tenant from a dictionary, and WebAuthenticator holds the browser for the interactive step.
 * Configuration must be set before a subclass's AuthenticateAsync runs, or CheckConfiguration
 * throws. Subclasses supply the options and the discovery request. This class builds the
 * OidcClient, maps a cancelled login to false, loads the discovery document, reads JWT claims and
 * sends bearer-authenticated Graph requests.
 */
using IdentityModel.OidcClient;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using IdentityModel;
using IdentityModel.OidcClient.Browser;
using Microsoft.IdentityModel.JsonWebTokens;
using Newtonsoft.Json.Linq;
using Renmevik.DCPSecurity.Base;
using IdentityModel.Client;
using System.Net.Http.Headers;

namespace Renmevik.ViewModel.Session
{
  public abstract class OidcIdentityClient : IOidcIdentityClient
  {
    #region constants

    public static readonly string ClientIdKey = "ClientId";
    public static readonly string TenantKey = "Tenant";
    public static readonly string RedirectUriKey = "RedirectUri";


    #endregion

    #region members

    protected string m_authority;
    protected string m_clientId;
    protected string m_tenant;
    protected string m_redirectUri;
    private IBrowser m_webAuthenticator;

    #endregion

    #region implementation details

    public OidcIdentityClient()
    {
    }

    public IDictionary<string, object> Configuration
    {
      set
      {
        // A null or empty dictionary leaves earlier values in place. Otherwise each missing or
        // non-string entry resets its field to null; for example, a dictionary holding only
        // ClientId clears the redirect URI and the tenant.
        if(value == null || value.Count == 0)
          return;

        value.TryGetValue(ClientIdKey, out object clientId);
        m_clientId = clientId as string;

        value.TryGetValue(RedirectUriKey, out object redirectUri);
        m_redirectUri = redirectUri as string;

        value.TryGetValue(TenantKey, out object tenant);
        m_tenant = tenant as string;
      }
    }

    public abstract Task<bool> AuthenticateAsync(ExternalLoginInfo externalLoginInfo);
    protected abstract Task<OidcClientOptions> GetAuthenticationOptionsAsync();
    protected abstract DiscoveryDocumentRequest GetDiscoveryDocumentRequest();

    public IBrowser WebAuthenticator
    {
      // Subclasses pass this browser in their OidcClientOptions for the interactive step.
      protected get
      {
        return m_webAuthenticator;
      }
      set
      {
        m_webAuthenticator = value;
      }
    }

    /// <summary>
    /// A new OidcClient is built from freshly fetched options on each call, so nothing is cached
    /// between logins.
    /// </summary>
    protected async Task<LoginResult> LoginAsync()
    {
      // Prepare authentication options
      OidcClientOptions oidcOptions = await GetAuthenticationOptionsAsync();

      // Create client
      OidcClient oidcClient = new OidcClient(oidcOptions);

      // Lauch authentication - result is processed after
      LoginResult loginResult = await oidcClient.LoginAsync();

      return loginResult;
    }

    protected bool CheckLoginResult(LoginResult loginResult)
    {
      if(!loginResult.IsError)
        return true;

      // Any error text containing "cancel" in any letter case, such as "UserCancel", counts as a
      // cancel and returns false. An error with null text throws.
      if(loginResult.Error != null && loginResult.Error.Contains("cancel", StringComparison.InvariantCultureIgnoreCase))
        return false;

      throw new System.Exception(string.Format("Authentication failed with error '{0}'", loginResult.Error));
    }

    protected async Task<DiscoveryDocumentResponse> GetDiscoveryDocument(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
      try
      {
        // get document
        using(HttpClient client = new HttpClient())
        {
          DiscoveryDocumentRequest req = GetDiscoveryDocumentRequest();
          DiscoveryDocumentResponse doc = await client.GetDiscoveryDocumentAsync(req, cancellationToken).ConfigureAwait(false);

          if(doc.IsError)
            throw new InvalidOperationException("Error loading discovery document: " + doc.Error, doc.Exception);

          return doc;
        }
      }
      catch(Exception e)
      {
        // Every failure, including the InvalidOperationException above, is rethrown as a plain
        // Exception carrying only the original message.
        throw new Exception(string.Format("Unable to retrieve discovery document with exception {0}", e.Message));
      }
    }

    protected IDictionary<string, string> ExtractClaimsFromToken(string identityToken)
    {
      if(string.IsNullOrEmpty(identityToken))
        return null;

      try
      {
        JsonWebTokenHandler tokenHandler = new JsonWebTokenHandler();
        var jwt = tokenHandler.ReadToken(identityToken) as JsonWebToken;

        if(jwt == null || jwt.Claims == null)
          return null;

        var claims = new Dictionary<string, string>();
        foreach(Claim claim in jwt.Claims)
        {
          // A token with two claims of the same type makes Add throw, and the empty catch below
          // turns that into a null result.
          claims.Add(claim.Type, claim.Value);
        }

        return claims;
      }
      catch
      {
      }

      // Reached only after an exception, such as an unreadable token.
      return null;
    }

    protected async Task<string> GetGraphUserInformationAsync(string accessToken, string endpoint, string me)
    {
      try
      {
        HttpClient client = new HttpClient();

        client.BaseAddress = new Uri(endpoint);
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

        // The relative path is resolved against BaseAddress, so the endpoint keeps its own path
        // segment only when it ends with a slash.
        HttpResponseMessage response = await client.GetAsync(me).ConfigureAwait(false);
        if(response != null && response.IsSuccessStatusCode)
        {
          var result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
          return result;
        }

        // This exception is caught just below and rewrapped with the "me" graph message.
        throw new Exception(string.Format("Request returned an error: Code: {0} - Reason: {1}", response.StatusCode, response.ReasonPhrase));
      }
      catch(Exception e)
      {
        throw new Exception(string.Format("Call to 'me' graph has failed with exception {0}", e.Message));
      }
    }

    /// <summary>
    /// The tenant is checked only when enforceTenant is true; the client id and redirect URI are
    /// always required.
    /// </summary>
    protected void CheckConfiguration(bool enforceTenant = false)
    {
      if(string.IsNullOrEmpty(m_clientId))
        throw new InvalidOperationException(string.Format("Invalid configuration in {0}. The client Id is not defined", this.GetType()));

      if(string.IsNullOrEmpty(m_redirectUri))
        throw new InvalidOperationException(string.Format("Invalid configuration in {0}. The redirect uri is not defined", this.GetType()));

      if(enforceTenant && string.IsNullOrEmpty(m_tenant))
        throw new InvalidOperationException(string.Format("Invalid configuration in {0}. The tenant/organization id is not defined", this.GetType()));
    }

    #endregion
  }
}
