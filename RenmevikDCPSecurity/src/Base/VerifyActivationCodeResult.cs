using System;

namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// What a verified activation code says: for which product, device and account it was issued,
    /// when, and how long before it must be requested again.
    /// </summary>
    public class VerifyActivationCodeResult
    {
        public VerifyActivationCodeOperationStatusEnum OperationStatus { get; set; }
        public Guid ProductId { get; set; }
        public string DeviceId { get; set; }
        public int AccountId { get; set; }
        public DateTime IssuedUtc { get; set; }
        public TimeSpan ActivationRefreshPeriod { get; set; }
    }
}
