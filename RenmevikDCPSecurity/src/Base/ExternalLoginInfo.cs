namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// A login through an outside sign-in service: the provider and the user's id and e-mail
    /// there.
    /// </summary>
    public class ExternalLoginInfo
    {
        public ClientAppInfo ClientAppInfo { get; set; }
        public ExternalLoginProviderEnum ProviderName { get; set; }
        public string UserEmail { get; set; }
        public string UserId { get; set; }
    }
}
