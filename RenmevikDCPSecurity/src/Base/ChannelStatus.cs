using System;

namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// The subscription status of a channel: its state, end, what it allows and its storage quota.
    /// </summary>
    public class ChannelStatus
    {
        public ChannelStatusStateEnum State { get; set; }
        public DateTime ExpirationDate { get; set; }
        public bool CanSynchronize { get; set; }
        public bool CanCreateCollection { get; set; }
        public long MaximalQuotaInMB { get; set; }
        public long CurrentQuotaInMB { get; set; }
    }
}
