namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// The state of a channel's subscription.
    /// </summary>
    public enum ChannelStatusStateEnum
    {
        Valid = 0,
        Expired = 1,
        QuotaUploadExceeded = 2,
    }
}
