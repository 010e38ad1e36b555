namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// A login with the automatic login id that the server handed out at an earlier sign-in.
    /// </summary>
    public class AutomaticLoginInfo
    {
        public ClientAppInfo ClientAppInfo { get; set; }
        public string AutomaticLoginId { get; set; }
    }
}
