namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// The sign-in service that vouched for an external login.
    /// </summary>
    public enum ExternalLoginProviderEnum
    {
        Facebook = 1,
        microsoft = 2,
    }
}
