using System;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.Library.Publishing
{
    public delegate void ChannelStatusRetrieveCompletedHandler(object sender, ChannelStatus status);
    public delegate void ChannelStatusRetrieveFailedHandler(object sender, Exception exception);

    /// <summary>
    /// The status of one channel of the back-end. ChannelStatus is null until it is retrieved; then
    /// one of the two events tells how the retrieval went.
    /// </summary>
    public interface IChannelManager
    {
        long ChannelId { get; }
        ChannelStatus ChannelStatus { get; }

        event ChannelStatusRetrieveCompletedHandler ChannelStatusRetrieveCompleted;
        event ChannelStatusRetrieveFailedHandler ChannelStatusRetrieveFailed;
    }
}
