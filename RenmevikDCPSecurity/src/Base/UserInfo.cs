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
        /// <summary>The user's picture; null or empty when the user has none.</summary>
        public string AvatarUrl { get; set; }
        /// <summary>The colour ("#RRGGBB") behind the user's initial when there is no picture.</summary>
        public string AvatarBackgroundColor { get; set; }
        public long PersonalChannelId { get; set; }
        /// <summary>True when the account holds a licence of the product.</summary>
        public bool HasLicense { get; set; }
        public string LicenseTypeName { get; set; }
        public string LicenseDistribution { get; set; }
        public bool IsLicenseAutoRenew { get; set; }
    }
}
