using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Threading;

using Renmevik.Component.TaggingSession;
using TaggingSessionService;
using Grpc.Core;


#nullable enable
namespace Renmevik.Component.TaggingSession
{
    /// <summary> Broker to the service that is coordinating a tagging session.
    /// </summary>
    public class TaggingSessionBroker : ITaggingSessionBroker
    {
        public TaggingSessionBroker()
        {
            Logger = new ConsoleLogger();
        }

        /// <summary> The logger used by this broker or its derivatives </summary>
        public ILogger? Logger { get; set; }

        /// <summary> The ip address of the service being utilize by this broker </summary>
        private string? m_serviceEndPoint = null;

        /// <summary> The tagging sesson coordination client </summary>
        private TaggingSessionClientProxy? m_serviceClient = null;

        /// <summary> The subscription token that is provided by the service </summary>
        private string? m_subscriptionToken = null;

        /// <summary> Signaled when a tagging session becomes available or the
        /// availability of a tagging session service changes
        /// </summary>
        public event SessionListChangedHandler? SessionListChanged;

        /// <summary> The default port that the service exposes by default so the client
        /// can connect to the service via the publicly available ip addresses. 
        /// </summary>
        public static int DefaultPort => TaggingSessionServiceImp.RecommendedPort;
        /// <summary> Connects this broker to the tagging session service at the specified endpoint </summary>
        /// <param name="endPoint">Endpoint of the service</param>
        /// <param name="cancellationToken">Operation cancellation token</param>
        public async Task ConnectAsync(string endPoint, CancellationToken cancellationToken = default)
        {
            // If the endpoint is same as the endpoint we are trying to connect to, there is nothing to do
            if (IsConnectedTo(endPoint))
                return;
            // Failures from both disconnect and connect are logged and then wrapped once more in a
            // TaggingSessionException.
            try
            {
                // If we already have a client then we drop the existing connection first
                // and generate a new TaggingSessionClient
                if (m_serviceClient is not null)
                    await DisconnectFromServerAsync(cancellationToken);

                // The endpoint is stored before connecting and is not cleared on failure, so
                // EndPoint may name an endpoint that never connected.
                m_serviceEndPoint = endPoint;
                if (m_serviceEndPoint is not null)
                    await ConnectToServerAsync(cancellationToken);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"Failed connecting to the service at {endPoint}", ex);
                throw new TaggingSessionException(ex);
            }
        }
        /// <summary> Disconnects the service client </summary>
        /// <param name="cancellationToken">Operation cancellation token</param>
        public async Task DisconnectAsync(CancellationToken cancellationToken = default)
        {
            // The guard checks the endpoint, not the client, so after a failed connect this still
            // runs and returns early because the client is null.
            if (m_serviceEndPoint is not null)
                await DisconnectFromServerAsync(cancellationToken);
        }

        /// <summary> The ip address of the service being utilize by this broker </summary>
        public string? EndPoint => m_serviceEndPoint;


        /// <summary> Determines whether this broder is currently connected to the tagging session service
        /// at the specified ip address
        /// </summary>
        /// <param name="endPoint">Endpoint to test</param>
        /// <returns>True if the service has been connected to the specified endpoint, false otherwise.</returns>
        public bool IsConnectedTo(string endPoint)
        {
            // Connected means all three hold: a client exists, a subscription token was issued and
            // the endpoint matches. A client without a token counts as not connected, so
            // ConnectAsync reconnects.
            if (m_serviceClient is not null
                && !string.IsNullOrEmpty(m_subscriptionToken)
                && m_serviceEndPoint == endPoint)
            {
                return true;
            }
            return false;
        }

        /// <summary> Requests the creation of a tagging session </summary>
        /// <remarks> Grpc Client Side
        /// </remarks>
        /// <param name="sessionInformation">Tagging Session information</param>
        /// <param name="cancellationToken">Operation cancellation token</param>
        /// <returns>The session id is returned. 
        /// <exception cref="TaggingSessionException" | System.InvalidOperationException | System.Exception>
        /// </exception>
        public async Task<string> CreateTaggingSessionAsync(TaggingSessionInformation sessionInformation, CancellationToken cancellationToken = default)
        {
            // Make sure that the sessionInformation has been set, if not use some dafault values
            rpcSessionInformation sessInformation = new()
            {
                Name = sessionInformation.Title ?? string.Empty,
                Description = sessionInformation.Description ?? string.Empty,
                SessionId = sessionInformation.Id ?? string.Empty
            };
            
            CallOptions callOptions = new(cancellationToken: cancellationToken);
            rpcSessionId? response = null;
            try
            {
                // The proxy is assumed to exist; when not connected the null dereference is caught
                // below and surfaces as a TaggingSessionException.
                response = await m_serviceClient!.CreateTaggingSessionAsync(sessInformation, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"Failed to create a tagging session", ex);
                throw new TaggingSessionException(ex);
            }

            return response.Value;
        }

        /// <summary> Closes a currently open tagging session </summary>
        /// <param name="sessionId">The id of the tagging session to close</param>
        /// <param name="cancellationToken">Operation cancellation token</param>
        /// <returns>Nothing</returns>
        /// <exception cref="TaggingSessionException" | System.InvalidOperationException | System.Exception>
        public async Task CloseTaggingSessionAsync(string sessionId, CancellationToken cancellationToken = default)
        {
            rpcSessionId session = new(sessionId);
            try
            {
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                // Closing needs only the id; any RPC failure is logged and wrapped.
                await m_serviceClient!.CloseTaggingSessionAsync(session, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"Failed closing the tagging session {sessionId}", ex);
                throw new TaggingSessionException(ex);
            }
        }

        /// <summary>
        /// Returns a snapshot built from a single RPC; an empty service list gives an empty
        /// sequence, not null.
        /// </summary>
        public async Task<IEnumerable<TaggingSessionInformation>> GetAvailableTaggingSessionsAsync(CancellationToken cancellationToken = default)
        {
            CallOptions callOptions = new(cancellationToken: cancellationToken);
            List<TaggingSessionInformation> sessionList = new();
            try
            {
                rpcTaggingSessions sessions = await m_serviceClient!.GetAvailableTaggingSessionsAsync(new rpcEmpty(), callOptions);
                foreach (rpcTaggingSession session in sessions.Sessions)
                {
                    var sessionInformation = new TaggingSessionInformation()
                    {
                        Id = session.SessionId.Value,
                        Title = session.SessionDescription.Name,
                        Description = session.SessionDescription.Description,
                    };
                    sessionList.Add(sessionInformation);
                }
            }
            catch (Exception ex)
            {
                Logger?.LogError($"Failed to retrieve the tagging sessions", ex);
                throw new TaggingSessionException(ex);
            }
            return sessionList;
        }

        /// <summary> Requests joining a tagging session.
        /// <para>  If the client is successful then an instance of the TaaggingSessionClient is returned
        ///         which is then used to publish/receive information produced during the session.
        /// </para>
        /// </summary>
        /// <param name="sessionId">The id of the session to join</param>
        /// <param name="clientName">The name this client should go by</param>
        /// <param name="cancellationToken">Operation cancellation token</param>
        /// <returns>The <see cref="ITaggingSessionClient"/> returned by the service. That client is
        /// used to communicate with the service while the tagging session is ocurring.
        /// <exception cref="TaggingSessionException"> | System.InvalidOperateException | System.Exception
        /// </returns>
        public async Task<ITaggingSessionClient> JoinSessionAsync(string sessionId, string clientName, CancellationToken cancellationToken = default)
        {
            // Create a new Tagging session client to return to the caller
            TaggingSessionClient tsClient = new(m_serviceEndPoint!, clientName);
            // The joined client shares this broker's logger, so later changes to Logger here do
            // not reach it.
            tsClient.Logger = Logger;
            try
            {
                // Join the given session
                await tsClient.JoinSessionAsync(sessionId, cancellationToken);

                // Subscribe to the nofications published by the client
                await tsClient.SubscribeToNotificationAsync(cancellationToken);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"Failed to initialize a TaggingSessionClient", ex);
                throw new TaggingSessionException(ex);
            }
            return tsClient;
        }

        private async Task ConnectToServerAsync(CancellationToken cancellationToken = default)
        {
            // make sure the end point is valid
            if (string.IsNullOrEmpty(m_serviceEndPoint))
                throw new TaggingSessionException($"The service end point has not been initialized", ErrorCode.InvalidOperation);

            try
            {
                // Create the service client to
                m_serviceClient = CreateServiceClient();

                CallOptions callOptions = new(cancellationToken: cancellationToken);

                // Insure that the service is reachable
                await m_serviceClient.IsReachableAsync(new rpcEmpty(), callOptions);

                // Generate a new subscription token
                m_subscriptionToken = Guid.NewGuid().ToString();

                // Subscribe the device to the service notifications
                var response = m_serviceClient.SubscribeToService(new rpcSubscriptionToken(m_subscriptionToken));

                // Launch a separate task to monitor notification changes
                await response.ResponseStream.MoveNext(cancellationToken);
                // The first message is consumed before the listener starts, so the listener never
                // sees it; awaiting it here makes connect fail when the subscription cannot be
                // opened.
                StartListenSessionListingNotification(response.ResponseStream);
            }
            catch(Exception ex)
            {
                // The token is cleared before shutdown so IsConnectedTo reports false after a
                // failed connect.
                m_subscriptionToken = null;
                Logger?.LogError($"Failed connecting the service at {m_serviceEndPoint}", ex);
                // The client is dropped on any failure, so a later ConnectAsync builds a fresh
                // proxy instead of reusing the unreachable one.
                await ShutdownServiceClient();
                throw new TaggingSessionException(ex);
            }
     
        }

        /// <summary>
        /// async void: exceptions cannot reach a caller, so every failure must be caught and logged
        /// here. The loop ends when the stream completes, and it ignores cancellation because it
        /// runs with CancellationToken.None.
        /// </summary>
        private async void StartListenSessionListingNotification(IAsyncStreamReader<rpcServiceNotification> notificationStream)
        {
            try
            {
                while (await notificationStream.MoveNext(CancellationToken.None))
                {
                    var notification = notificationStream.Current;
                    HandleServiceNotification(notification);
                }
            }
            catch (Exception ex)
            {
                Logger?.LogError($"The notification stream reported an exception", ex);
            }
        }

        private void HandleServiceNotification(rpcServiceNotification notification)
        {
            switch (notification.NotificationCase)
            {
                // Connected carries nothing to act on; other notification cases are ignored as
                // well.
                case rpcServiceNotification.NotificationOneofCase.Connected:
                    {
                        break;
                    }
                case rpcServiceNotification.NotificationOneofCase.SessionListChanged:
                    {
                        NotifySessionListChanged(notification.SessionListChanged);
                        break;
                    }
            }
        }

        /// <summary>
        /// Same mapping as GetAvailableTaggingSessionsAsync. Handlers run on the listener's
        /// continuation, not on the caller's thread.
        /// </summary>
        private void NotifySessionListChanged(rpcTaggingSessions sessionList)
        {
            List<TaggingSessionInformation> list = new();
            foreach (var session in sessionList.Sessions)
            {
                var sessionInformation = new TaggingSessionInformation()
                {
                    Id = session.SessionId.Value,
                    Title = session.SessionDescription.Name,
                    Description = session.SessionDescription.Description,
                };
                list.Add(sessionInformation);
            }

            // An empty list is still raised, so subscribers learn when all sessions are gone.
            SessionListChanged?.Invoke(this, list);
        }

        private async Task DisconnectFromServerAsync(CancellationToken cancellationToken = default)
        {
            if (m_serviceClient is null) return;

            // If we have written a subscription token then we should use the unsubscribe
            // function otherwise lets just kill the client
            if (string.IsNullOrEmpty(m_subscriptionToken))
            {
                // Without a token nothing was subscribed, so there is nothing to unsubscribe and
                // the channel is just shut down.
                await ShutdownServiceClient();
                return;
            }

            CallOptions callOptions = new(cancellationToken: cancellationToken);
            try
            {
                await m_serviceClient!.UnsubscribeFromServiceAsync(new rpcSubscriptionToken(m_subscriptionToken), callOptions);
                m_subscriptionToken = null;
                await ShutdownServiceClient();
            }
            catch (Exception ex)
            {
                // Local state is reset even when unsubscribe fails, so the broker never keeps a
                // half-closed client; the error is still rethrown to the caller.
                m_subscriptionToken = null;
                await ShutdownServiceClient();
                Logger?.LogError($"Failed to disconnect from service", ex);
                throw new TaggingSessionException(ex);
            }
        }

        private async Task ShutdownServiceClient()
        {
            if (m_serviceClient is null)
                return;
            try
            {
                // Shutdown errors are swallowed because the client is discarded either way;
                // m_serviceClient is always null afterwards.
                await m_serviceClient.ShutdownAsync();
            }
            catch { }

            m_serviceClient = null;
        }

        private TaggingSessionClientProxy CreateServiceClient()
        {
            // Returns an existing proxy unchanged, so a changed endpoint takes effect only after
            // ShutdownServiceClient has cleared the field.
            if (m_serviceClient is not null)
                return m_serviceClient;

            m_serviceClient = TaggingSessionClientProxy.ForAddress(m_serviceEndPoint!);
            return m_serviceClient;
        }
    }
}
