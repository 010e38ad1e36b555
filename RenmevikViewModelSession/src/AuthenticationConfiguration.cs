using System.Collections.Generic;
using Renmevik.Library.Web;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Copy of the sign-in options, keyed by provider names and by the flag keys below. Null
    /// options give an empty configuration.
    /// </summary>
    public class AuthenticationConfiguration : Dictionary<string, object>
    {
        public AuthenticationConfiguration(IDictionary<string, object> options)
        {
            if (options != null)
            {
                foreach (var item in options)
                {
                    this.Add(item.Key, item.Value);
                }
            }
        }

        public bool HasSocialIdentityProvider(AuthenticationIdentityProviderEnum identityProvider)
        {
            return this.ContainsKey(identityProvider.ToString());
        }

        public bool HasAnySocialIdentityProvider
        { 
            get
            {
                // Only apple, facebook, microsoft and google count as social providers. okta and
                // onelogin never make this true.
                return HasSocialIdentityProvider(AuthenticationIdentityProviderEnum.apple)
                    || HasSocialIdentityProvider(AuthenticationIdentityProviderEnum.facebook)
                    || HasSocialIdentityProvider(AuthenticationIdentityProviderEnum.microsoft)   
                    || HasSocialIdentityProvider(AuthenticationIdentityProviderEnum.google);
            } 
        }

        public bool HasRenmevikSignIn { get => ContainsKey(RenmevikKey); }

        public bool HasOrganisationIdentityProvider { get => ContainsKey(OrganisationKey); }

        public string OrganisationId 
        { 
            get
            {
                if (!HasOrganisationIdentityProvider)
                {
                    return null;
                }

                // A key present with a null value throws NullReferenceException here.
                return this[OrganisationKey].ToString();
            }
        }

        public bool ForceCredentials
        {
            get
            {
                if (!ContainsKey(ForceCredentialsKey))
                {
                    return false;
                }

                // A value that is not a bool, such as the string "false", gives null and so counts
                // as enabled.
                var val = this[ForceCredentialsKey] as bool?;
                if (!val.HasValue)
                {
                    return true; // is the key is present but without a value, we handle this as an enable.
                }

                return val.Value;
            }
        }

        public bool UseSandoxSession
        {
            get
            {
                if (!ContainsKey(SandboxSessionKey))
                {
                    return false;
                }

                // Same rule as ForceCredentials: the key present with a non-bool value enables the
                // sandbox session.
                var val = this[SandboxSessionKey] as bool?;
                if (!val.HasValue)
                {
                    return true; // is the key is present but without a value, we handle this as an enable.
                }

                return val.Value;
            }
        }

        public IDictionary<string, object> GetOidcConfigurationFor(AuthenticationIdentityProviderEnum identityProvider)
        {
            if (!HasSocialIdentityProvider(identityProvider))
            {
                return null;
            }

            // Null when the provider section is absent or is not a dictionary.
            return this[identityProvider.ToString()] as IDictionary<string, object>;
        }

        public static readonly string RenmevikKey = "renmevik"; // force the Renmevik SignIn to be one of the authentication options for account creation and License#/Org#
        public static readonly string OrganisationKey = "organisation"; // force the Organisation SignIn to be the only authentication option available for account creation and License#/Org#
        public static readonly string SandboxSessionKey = "sandboxsession"; // for testing purpose only we can use a sandbox session version of the web site for UI changes
        public static readonly string ForceCredentialsKey = "forcecredentials"; // for iOS saved user credentials purpose we can use force credentials to make sure we ask for new credentials
    }
}
