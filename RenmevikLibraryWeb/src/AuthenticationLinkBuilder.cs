namespace Renmevik.Library.Web
{
   using System;
   using System.Web;

   /// <summary>
   /// Defines the supported/available identity provider for authentication
   /// </summary>
   public enum AuthenticationIdentityProviderEnum
   {
      /// <summary>
      /// Facebook identity provider
      /// </summary>
      facebook,

      /// <summary>
      /// Apple identity provider
      /// </summary>
      apple,

      /// <summary>
      /// Microsoft identity provider
      /// </summary>
      microsoft,

      /// <summary>
      /// The member name is sent as-is as the "idp" value, so renaming a member changes the
      /// generated links.
      /// </summary>
      google,

      okta,

      onelogin,

      auth0
   }

   /// <summary>
   /// Builder class to create authentication link to launch authentication website section
   /// </summary>
   public class AuthenticationLinkBuilder
   {
      #region Fields

      /// <summary>
      /// Every generated link uses https, whichever host is chosen.
      /// </summary>
      private const string PERMA_SCHEME = "https";
      private const string PERMA_HOST = "www.renmeviktv.example";
      private const string PERMA_HOST_DEV = "dcpdev.renmevik.example";
      #endregion

      #region Construction

      /// <summary>
      /// Initializes a new instance of the <see cref="AuthenticationLinkBuilder"/> class with the specified value that flags whether to use the production or development version of Renmevik.TV.
      /// </summary>
      /// <param name="isProduction">A value that flags whether to use the production or development version of Renmevik.TV.</param>
      public AuthenticationLinkBuilder(bool isProduction)
          : this(isProduction ? PERMA_HOST : PERMA_HOST_DEV)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="AuthenticationLinkBuilder"/> class with the specified host name indicating the specific remote host where Renmevik.TV is to be found.
      /// </summary>
      /// <param name="hostName">A string specifying the host name indicating the remote host where RenmevikTV is to be found.</param>
      public AuthenticationLinkBuilder(string hostName)
      {
         // A null or empty host falls back to the production host, never the development one.
         this.HostName = string.IsNullOrEmpty(hostName) ? PERMA_HOST : hostName;
      }
      #endregion

      #region Properties

      /// <summary>
      /// Gets the host name of used to generate permlink.
      /// </summary>
      /// <value>The host name of the first.</value>
      public string HostName { get; private set; }

      /// <summary>
      /// Gets the server root path.
      /// </summary>
      /// <value>The server root path.</value>
      private Uri ServerRootPath
      {
         get
         {
            // UriBuilder without a port uses the scheme's default port, so no port appears in the
            // link.
            UriBuilder uriBuilder = new UriBuilder(PERMA_SCHEME, this.HostName);
            return uriBuilder.Uri;
         }
      }

      #endregion

      #region BuildSCLink

      /// <summary>
      /// Return the social authentication link from which user can choose
      /// its personal identity provider and be redirected to a specific authentication page where he can decide to create
      /// or login its account
      /// </summary>
      /// <param name="authenticationIdentityProvider">Requested authentication identity provider</param>
      /// <param name="callbackUrl">The callback url where user will be redirected after login in Renmevik.TV side</param>
      /// <returns>The main social authentication link to be launched in authentication webview that is found in web server</returns>
      public string BuildSocialAuthenticationLink(AuthenticationIdentityProviderEnum authenticationIdentityProvider, string callbackUrl)
      {
         if (string.IsNullOrEmpty(callbackUrl))
         {
            // An empty callback is rejected as well as a null one, both with
            // ArgumentNullException.
            throw new ArgumentNullException("callbackUrl");
         }

         // The relative path has no leading slash, so it is resolved against the root of the host.
         Uri socialAuthenticationLink = new Uri(this.ServerRootPath, "Links/AppAuth/Social");
         UriBuilder uriBuilder = new UriBuilder(socialAuthenticationLink);
         // An empty ParseQueryString collection is used because its ToString URL-encodes each
         // value, so a callback url containing "&" or "?" is carried as a single parameter.
         var nvCollection = System.Web.HttpUtility.ParseQueryString(string.Empty);
         // The enum member name is sent in lowercase as written, for example "idp=google".
         nvCollection.Add(AuthenticationLinkConstants.URL_IDENTITY_PROVIDER_PARAM, authenticationIdentityProvider.ToString());
         nvCollection.Add(AuthenticationLinkConstants.URL_CALLBACK_URL_PARAM, callbackUrl);
         uriBuilder.Query = nvCollection.ToString();
         return uriBuilder.Uri.AbsoluteUri;
      }
      #endregion

      #region BuildOLink

      /// <summary>
      /// Return the organization authentication link from which user can choose among available organization for login
      /// and be redirected to a specific authentication page where he can decide to create
      /// or login its account
      /// </summary>
      /// <param name="organizationId">The organization id for direct identity pass</param>
      /// <param name="callbackUrl">The callback url where user will be redirected after login in Renmevik.TV side</param>
      /// <returns>The main social authentication link to be launched in authentication webview that is found in web server</returns>
      public string BuildOrganizationAuthenticationLink(string organizationId, string callbackUrl)
      {
         if (string.IsNullOrEmpty(callbackUrl))
         {
            throw new ArgumentNullException("callbackUrl");
         }

         Uri organizationAuthenticationLink = new Uri(this.ServerRootPath, "Links/AppAuth/Organization");
         UriBuilder uriBuilder = new UriBuilder(organizationAuthenticationLink);
         var nvCollection = System.Web.HttpUtility.ParseQueryString(string.Empty);
         // Leaving out the organisation id sends the user to the organisation chooser instead of a
         // single organisation.
         if (!string.IsNullOrEmpty(organizationId))
         {
            nvCollection.Add(AuthenticationLinkConstants.URL_ORGANIZATION_ID_PARAM, organizationId);
         }
         nvCollection.Add(AuthenticationLinkConstants.URL_CALLBACK_URL_PARAM, callbackUrl);
         uriBuilder.Query = nvCollection.ToString();
         return uriBuilder.Uri.AbsoluteUri;
      }

      /// <summary>
      /// Return the Renmevik organization authentication link where user can choose
      /// its personal organization for login and be redirected to a specific authentication page where he can decide to create
      /// or login its account
      /// </summary>
      /// <param name="callbackUrl">The callback url where user will be redirected after login in Renmevik.TV side</param>
      /// <returns>The Renmevik organization authentication link to be launched in authentication webview that is found in web server</returns>
      public string BuildOrganizationAuthenticationLink(string callbackUrl)
      {
         return BuildOrganizationAuthenticationLink(null, callbackUrl);
      }
      #endregion

      #region BuildProductLink

      /// <summary>
      /// Builds a full login authentication link.
      /// That link allows to launch directly the authentication flow
      /// in FULL mode : Src + Idp + Orga
      /// in this mode the user is not blocked in login and has a choice for other main login methods
      /// </summary>
      /// <param name="productId">The application product Id that must be present in Renmevik.TV configuration Orga side</param>
      /// <param name="callbackUrl">The callback url where user will be redirected after login in Renmevik.TV side</param>
      /// <returns></returns>
      public string BuildFullLoginAuthenticationLink(Guid productId, string callbackUrl)
      {
         return BuildFullDelegationAuthenticationLink(productId, callbackUrl, "Links/AppLogin/FullLogin");
      }

      /// <summary>
      /// Builds a full create account authentication link.
      /// That link allows to launch directly the authentication flow
      /// in FULL mode : Src + Idp + Orga
      /// in this mode the user is not blocked in login and has a choice for other main login methods
      /// </summary>
      /// <param name="productId">The application product Id that must be present in Renmevik.TV configuration Orga side</param>
      /// <param name="callbackUrl">The callback url where user will be redirected after login in Renmevik.TV side</param>
      /// <returns></returns>
      public string BuildFullCreateAccountAuthenticationLink(Guid productId, string callbackUrl)
      {
         return BuildFullDelegationAuthenticationLink(productId, callbackUrl, "Links/AppLogin/FullCreateAccount");
      }

      /// <summary>
      /// Login and account creation share this builder and differ only in the relative path passed
      /// in.
      /// </summary>
      private string BuildFullDelegationAuthenticationLink(Guid productId, string callbackUrl, string authenticationUrl)
      {
         if (string.IsNullOrEmpty(callbackUrl))
         {
            throw new ArgumentNullException("callbackUrl");
         }

         Uri productAuthenticationLink = new Uri(this.ServerRootPath, authenticationUrl);
         UriBuilder uriBuilder = new UriBuilder(productAuthenticationLink);

         var nvCollection = System.Web.HttpUtility.ParseQueryString(string.Empty);
         // Guid.ToString uses the hyphenated "D" format, for example
         // "pid=00000000-0000-0000-0000-000000000000".
         nvCollection.Add(AuthenticationLinkConstants.URL_PRODUCT_ID_PARAM, productId.ToString());
         nvCollection.Add(AuthenticationLinkConstants.URL_CALLBACK_URL_PARAM, callbackUrl);
         uriBuilder.Query = nvCollection.ToString();
         return uriBuilder.Uri.AbsoluteUri;
      }
      #endregion

   }
}
