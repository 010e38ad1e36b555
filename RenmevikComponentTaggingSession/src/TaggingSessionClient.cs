using System;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;

namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// <summary>
        /// Delay in milliseconds before each automatic reconnection attempt after the link is found
        /// broken (15 s).
        /// </summary>
        const int m_reconnectionInterval = 15 * 1000;

        /// <summary>
        /// The address of the service endpoint
        /// </summary>
        private string m_serviceEndPoint;

        /// <summary>
        /// The proxy to the tagging session service
        /// </summary>
        private TaggingSessionService.TaggingSessionClientProxy m_serviceClient;

        /// <summary>
        /// The registration token associated with this client for the session
        /// </summary>
        private string m_registrationToken;

        /// <summary>
        /// The session Id
        /// </summary>
        private string m_sessionId;

        /// <summary>
        /// The client name
        /// </summary>
        private string m_clientName;

        /// <summary>
        /// The connection state
        /// </summary>
        ConnectionState m_connectionState;

        /// <summary>
        /// Event fired on connection state changed
        /// </summary>
        public event ConnectionStateChangedHandler ConnectionStateChanged;

        /// <summary>
        /// Client object to be used when reconnection is intented
        /// </summary>
        object tsscLock = new object();

        /// <summary>
        /// The token used to cancel the reconnection order (if any running)
        /// </summary>
        CancellationTokenSource m_cancelReconnectTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Constructor
        /// </summary>
        internal TaggingSessionClient(string endpoint, string clientName)
        {
            // Set through the property, so at construction time no handler is attached yet and
            // only the log line sees the change.
            ConnectionState = ConnectionState.Disconnected;
            m_serviceEndPoint = endpoint;
            m_clientName = clientName;
            // A logger is always present by default; callers may replace it or set it to null,
            // which is why every use goes through ?. .
            Logger = new ConsoleLogger();
        }

        /// <summary>
        /// Accessor to the logger
        /// </summary>
        public ILogger Logger { get; set; }

        /// <summary>
        /// Accessor to the  connection state
        /// </summary>
        public ConnectionState ConnectionState
        {
            get
            {
                return m_connectionState;
            }
            set
            {
                // Re-setting the same state is a no-op, so ConnectionStateChanged fires only on a
                // real transition.
                if (m_connectionState == value)
                    return;
                m_connectionState = value;

                Logger?.LogInfo($"TaggingSessionClient - Connection state is now {m_connectionState}");

                // Handlers run synchronously on whichever thread changed the state, including the
                // notification listener and reconnection tasks.
                ConnectionStateChanged?.Invoke(this, m_connectionState);
            }
        }

        /// <summary>
        /// Leaves the tagging session
        /// </summary>
        public async Task LeaveSessionAsync(CancellationToken cancellationToken = default)
        {
            // The token only bounds the leave call; the channel shutdown below is not cancellable
            // by it.
            CallOptions callOptions = new(cancellationToken: cancellationToken);

            try
            {
                // If session is closed do not process
                if (ConnectionState == ConnectionState.Connected)
                {
                    // Moving to Disconnecting before the call makes the listener's finally block
                    // settle on Disconnected instead of Broken, so no reconnection gets scheduled
                    // when the stream closes.
                    ConnectionState = ConnectionState.Disconnecting;
                    // Service is available - try to perform leave session from service
                    await m_serviceClient.LeaveSessionAsync(new TaggingSessionService.rpcRegistrationToken(m_registrationToken), callOptions);
                }
                else if (ConnectionState == ConnectionState.Broken)
                    m_cancelReconnectTokenSource.Cancel();

                // Set before the channel is shut down so the stream termination it causes is not
                // taken as a lost connection.
                ConnectionState = ConnectionState.Disconnected;
                // Close channel
                if (m_serviceClient != null)
                {
                    try
                    {
                        // Shutdown errors are swallowed; the proxy is dropped either way so later
                        // calls take the null-client early return.
                        await m_serviceClient.ShutdownAsync();
                    }
                    catch {  /* Not relevant */ }
                    finally
                    {
                        m_serviceClient = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Set disconnected to avoid automatic reconnection
                ConnectionState = ConnectionState.Disconnected;
                // The failure is logged, not rethrown: leaving never throws to the caller.
                Logger?.LogError("TaggingSessionClient - Failed to leave the tagging session " + m_sessionId, ex);
            }
        }

        //---------------------------------------------------------------------------------------

        internal async Task JoinSessionAsync(string sessionId, CancellationToken cancellationToken = default)
        {
            // Stored first so the reconnection logic can rejoin the same session later.
            m_sessionId = sessionId;

            try
            {
                // Reuses the existing proxy if one is alive, so a rejoin during reconnection keeps
                // the same channel.
                m_serviceClient = CreateServiceClient();

                // Try to join session
                TaggingSessionService.rpcRegistrationRequest request = new()
                {
                    ClientInformation = new TaggingSessionService.rpcClientInformation(m_clientName, TaggingSessionService.TaggingSessionServiceImp.Version),
                    SessionId = sessionId,
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);

                // A new token replaces the old one; every later request is sent with this value.
                m_registrationToken = (await m_serviceClient.JoinSessionAsync(request, callOptions)).Value;
            }
            catch (Exception ex)
            {
                Logger?.LogError("TaggingSessionClient - Failed to join the tagging session " + m_sessionId, ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }
    };
}
