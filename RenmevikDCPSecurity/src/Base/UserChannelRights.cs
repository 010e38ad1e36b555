namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// What the signed-in user may do in a channel.
    /// </summary>
    public class UserChannelRights
    {
        public bool CanDefineKeyword { get; set; }
        public bool CanDeleteMatch { get; set; }
        public bool CanManageContent { get; set; }
        public bool CanShareChannelContext { get; set; }
    }
}
