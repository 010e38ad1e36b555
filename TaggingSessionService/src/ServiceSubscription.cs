using Grpc.Core;
using Renmevik.Component.TaggingSession;

namespace TaggingSessionService
{
    /// <summary>
    /// A caller subscribed to the service-level notifications (list of available sessions),
    /// known by the subscription token it chose.
    /// </summary>
    internal class ServiceSubscription
    {
        /// <summary>
        /// Creates the subscription on the caller's notification stream
        /// </summary>
        /// <param name="subscriptionToken">The token the caller passes again to unsubscribe</param>
        /// <param name="notificationStream">The stream the notifications are written to</param>
        /// <param name="logger">The logger of the notifications</param>
        internal ServiceSubscription(string subscriptionToken, IServerStreamWriter<rpcServiceNotification> notificationStream, ILogger logger)
        {
            SubscriptionToken = subscriptionToken;
            Subscription = new StreamNotifier<rpcServiceNotification>(notificationStream) { Logger = logger };
        }

        #region Properties
        /// <summary>
        /// The token chosen by the caller
        /// </summary>
        internal string SubscriptionToken { get; }

        /// <summary>
        /// The service notifications of this caller
        /// </summary>
        internal StreamNotifier<rpcServiceNotification> Subscription { get; }
        #endregion
    }
} // namespace TaggingSessionService
