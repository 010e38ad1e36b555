namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// The outcome of a sign-in (a security token request).
    /// </summary>
    public enum CreateSecurityTokenOperationStatusEnum
    {
        Success = 0,
        InvalidCredentials = 1,
        AccountLocked = 2,
        InvalidAutomaticLoginId = 3,
        UnknownExternalLogin = 4,
        LicenseServerIsOutdated = 9,
    }
}
