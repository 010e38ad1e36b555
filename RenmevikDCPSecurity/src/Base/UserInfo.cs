namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// The signed-in account as the server describes it, with its licence.
    /// </summary>
    public class UserInfo
    {
        public int AccountId { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public long PersonalChannelId { get; set; }
        /// <summary>True when the account holds a licence of the product.</summary>
        public bool HasLicense { get; set; }
        public string LicenseTypeName { get; set; }
        public string LicenseDistribution { get; set; }
        public bool IsLicenseAutoRenew { get; set; }
    }
}
