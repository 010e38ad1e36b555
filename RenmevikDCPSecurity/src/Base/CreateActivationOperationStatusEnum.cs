namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// The outcome of a device activation request.
    /// </summary>
    public enum CreateActivationOperationStatusEnum
    {
        Success = 0,
        LicenseMissing = 1,
        ActivationQuotaReached = 2,
        SubscriptionExpired = 3,
        ClockMismatch = 4,
        ProductNotAllowed = 5,
        TrialQuotaReached = 6,
        InvalidSecurityToken = 7,
    }
}
