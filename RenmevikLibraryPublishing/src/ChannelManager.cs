/*
 * Fetches a channel's status once: the constructor sends the request, and the completion handler
 * stores the result and raises either the completed or the failed event. ChannelStatus stays at
 * its default until a successful reply arrives. The request is sent before the constructor
 * returns, so the events can fire before anyone has subscribed.
 */
using System;
using Renmevik.DCPSecurity.Base;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Retrieves the status of a channel from the back-end as soon as it is made, with the session's
    /// security token.
    /// </summary>
    public class ChannelManager : IChannelManager
    {
        public ChannelManager(long channelId, ISessionManager sessionManager)
        {
            m_channelId = channelId;
            WebServiceClient client = WebServiceClient.Create();
            client.GetChannelStatusCompleted += OnGetChannelStatusCompleted;
            client.GetChannelStatusAsync(channelId, sessionManager.SecurityToken);
        }

        public long ChannelId
        {
            get { return m_channelId; }
        }

        public ChannelStatus ChannelStatus
        {
            get { return m_channelStatus; }
        }

        public event ChannelStatusRetrieveCompletedHandler ChannelStatusRetrieveCompleted;
        public event ChannelStatusRetrieveFailedHandler ChannelStatusRetrieveFailed;

        private void OnGetChannelStatusCompleted(object sender, AsyncCompletedEventArgs<ChannelStatus> e)
        {
            // A cancelled call with no error is reported as an OperationCanceledException, so
            // failed subscribers always receive an exception.
            if (e.Error != null || e.Cancelled)
            {
                // Copying the delegate to a local keeps an unsubscribe between the null check and
                // the call from causing a null invocation.
                ChannelStatusRetrieveFailedHandler failed = ChannelStatusRetrieveFailed;
                if (failed != null)
                    failed(this, e.Error ?? new OperationCanceledException("Channel status retrieval cancelled"));
                return;
            }
            m_channelStatus = e.Result;
            ChannelStatusRetrieveCompletedHandler completed = ChannelStatusRetrieveCompleted;
            if (completed != null)
                completed(this, m_channelStatus);
        }

        private readonly long m_channelId;
        /// <summary>
        /// Volatile because the reply handler writes it while other threads may read ChannelStatus.
        /// </summary>
        private volatile ChannelStatus m_channelStatus;
    }
}
