using System;
using Renmevik.Component.TaggingSession;

namespace TaggingSessionService
{
    /// <summary>
    /// A client joined to a tagging session, as the service keeps it: what it told about itself,
    /// its notification stream and its reported activity.
    /// </summary>
    internal class SessionClient
    {
        /// <summary>
        /// Creates a client that is not subscribed yet
        /// </summary>
        /// <param name="logger">The logger of the notifications sent to this client</param>
        internal SessionClient(ILogger logger)
        {
            Subscription = new StreamNotifier<rpcSessionNotification>() { Logger = logger };
        }

        #region Properties
        /// <summary>
        /// The identifier shown to the other clients (the registration token stays private)
        /// </summary>
        internal string PublicId { get; } = Guid.NewGuid().ToString();

        /// <summary>
        /// The client name and version given when joining
        /// </summary>
        internal rpcClientInformation ClientInformation { get; set; }

        /// <summary>
        /// The session notifications of this client
        /// </summary>
        internal StreamNotifier<rpcSessionNotification> Subscription { get; }

        /// <summary>
        /// The last activity the client reported
        /// </summary>
        internal rpcActivityReport Activity { get; set; } = rpcActivityReport.None;
        #endregion
    }
} // namespace TaggingSessionService
