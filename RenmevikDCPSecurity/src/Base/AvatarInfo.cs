namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// The avatar picture of an account.
    /// </summary>
    public class AvatarInfo
    {
        public int AccountId { get; set; }
        public string Url { get; set; }
    }
}
