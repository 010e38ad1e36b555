using System.Collections.Generic;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Browser;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Signs a user in at an outside OpenID Connect provider and fills the external login info
    /// with the user's id and e-mail there.
    /// </summary>
    public interface IOidcIdentityClient
    {
        /// <summary>The provider's section of the sign-in configuration.</summary>
        IDictionary<string, object> Configuration { set; }

        /// <summary>Shows the provider's sign-in page.</summary>
        IBrowser WebAuthenticator { set; }

        /// <summary>False when the user cancelled; throws when the provider refused.</summary>
        Task<bool> AuthenticateAsync(ExternalLoginInfo externalLoginInfo);
    }
}
