/*
 * Maps an identity provider value to a concrete OIDC client and gives it that provider's
 * sub-dictionary from the static Configuration plus the shared static WebAuthenticator. Both
 * static properties can be read only inside the factory and should be set before
 * CreateOidcIdendityClient is called; unset values reach the client as null. Five providers are
 * supported, and any other value, such as google, throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using IdentityModel.OidcClient.Browser;

namespace Renmevik.ViewModel.Session
{
    public class OidcIdentityClientFactory
    {
        /// <summary>
        /// Keyed by the provider enum name as returned by ToString, for example "microsoft"; each
        /// value is expected to be that provider's own options dictionary.
        /// </summary>
        public static IDictionary<string, object> Configuration { private get; set; }
        public static IBrowser WebAuthenticator { private get; set; }

        public static IOidcIdentityClient CreateOidcIdendityClient(Library.Web.AuthenticationIdentityProviderEnum identityProvider)
        {
            IOidcIdentityClient client = null;

            if (identityProvider == Library.Web.AuthenticationIdentityProviderEnum.facebook)
            {
                client = new OidcFacebookClient();
                client.Configuration = GetConfigurationFor(identityProvider);
                client.WebAuthenticator = WebAuthenticator;
            }
            else if (identityProvider == Library.Web.AuthenticationIdentityProviderEnum.microsoft)
            {
                client = new OidcMicrosoftClient();
                client.Configuration = GetConfigurationFor(identityProvider);
                client.WebAuthenticator = WebAuthenticator;
            }
            else if (identityProvider == Library.Web.AuthenticationIdentityProviderEnum.apple)
            {
                client = new OidcAppleClient();
                client.Configuration = GetConfigurationFor(identityProvider);
                client.WebAuthenticator = WebAuthenticator;
            }
            else if (identityProvider == Library.Web.AuthenticationIdentityProviderEnum.okta)
            {
                client = new OidcOktaClient();
                client.Configuration = GetConfigurationFor(identityProvider);
                client.WebAuthenticator = WebAuthenticator;
            }
            else if (identityProvider == Library.Web.AuthenticationIdentityProviderEnum.onelogin)
            {
                client = new OidcOneLoginClient();
                client.Configuration = GetConfigurationFor(identityProvider);
                client.WebAuthenticator = WebAuthenticator;
            }
            else
            {
                // The message includes the enum name of the rejected provider.
                throw new NotSupportedException(string.Format("OidcIdentityClientFactory does not support {0}", identityProvider));
            }

            return client;
        }

        private static IDictionary<string, object> GetConfigurationFor(Library.Web.AuthenticationIdentityProviderEnum identityProvider)
        {
            if (Configuration == null)
            {
                return null; // let the identity client handle this situation
            }

            // TryGetValue leaves clientOptions null when the key is absent, which the check below
            // turns into a null configuration.
            Configuration.TryGetValue(identityProvider.ToString(), out var clientOptions);
            if (clientOptions == null)
            {
                return null; // let the identity client handle this situation
            }

            // The as cast yields null when the entry has some other type, so the client receives
            // null in that case too.
            IDictionary<string, object> dictClientOptions = clientOptions as IDictionary<string, object>;
            return dictClientOptions;
        }
    }
}
