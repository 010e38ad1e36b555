using Grpc.Core;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Renmevik.Component.TaggingSession;

namespace TaggingSessionService
{
    /// <summary>
    /// This is the server side implementation of the RPC routines. The ongoing operations
    /// are globally locked in case of modification and individually, after the global
    /// lock is release in case of data access and interaction because
    /// </summary>
    /// 
    public class TaggingSessionServiceImp : rpcTaggingSessionService.rpcTaggingSessionServiceBase
    {
        public ILogger Logger
        {
            get
            {
                return m_logger;
            }
            set
            {
                m_logger = value;
            }
        }
        private List<ServiceSubscription> m_serviceLevelListeners = new();
        private Dictionary<string, TaggingSessionData> m_taggingSessions = new();
        private object globalLock = new object();
        private ILogger m_logger = new ConsoleLogger();
        private const long gTicksPerSecond = 10000000;

        /// <summary>
        /// This is the service/server version. 
        /// </summary>
        public static Version Version
        {
            get
            {
                return new Version(1, 0);
            }
        }

        /// <summary>
        /// Gets the recommended port to use when starting the system.
        /// </summary>
        public static int RecommendedPort
        {
            get
            {
                return 50055;
            }
        }

        /// <summary>
        /// Verifies that the server can be reached.
        /// </summary>
        /// <param name="request">Empty request</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> IsReachable(rpcEmpty request, ServerCallContext context)
        {
            Task<rpcEmpty> response = Task.FromResult<rpcEmpty>(new());
            return response;
        }

        /// <summary>
        /// Creates a new tagging session.
        /// </summary>
        /// <param name="request">The creation request including authentication information just like metadata.</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The newly created session</returns>
        public override Task<rpcSessionId> CreateTaggingSession(rpcSessionInformation request, ServerCallContext context)
        {
            rpcSessionId sessionId;

            if (!String.IsNullOrEmpty(request.SessionId) && !m_taggingSessions.ContainsKey(request.SessionId))
            {
                sessionId = new(request.SessionId);
            }
            else
            {
                sessionId = new();
            }
            // Logging
            Logger?.LogInfo($"A new session has been created. Name: '{request.Name}' Description: '{request.Description}' ('{sessionId.Value}')");

            TaggingSessionData newSession = new TaggingSessionData(request);

            lock (globalLock)
            {
                m_taggingSessions.Add(sessionId.Value, newSession);
                NotifyAvailableSessionsChange();
            }


            return Task.FromResult(sessionId);
        }

        /// <summary>
        /// Closes an existing tagging session which then will no longer be advertised in the list of 
        /// available tagging sessions. Data are ready to be collected though, 
        /// until the session is closed by every client.
        /// </summary>
        /// <param name="request">The identitication of the session to close</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>

        public override Task<rpcEmpty> CloseTaggingSession(rpcSessionId request, ServerCallContext context)
        {
            string sessionId = request.Value;

            // Logging
            Logger?.LogInfo($"The session '{sessionId}' has been closed and will not be advertised anymore");

            lock (globalLock)
            {
                if (m_taggingSessions.ContainsKey(sessionId))
                {
                    m_taggingSessions[sessionId].Advertised = false;
                    ClearSessionOnCondition(sessionId);
                    NotifySessionClosed(sessionId);
                    NotifyAvailableSessionsChange();
                }
            }
            return Task.FromResult(new rpcEmpty());
        }

        /// <summary>
        /// Gets the list of available tagging session which have been advertised. 
        /// </summary>
        /// <param name="request">Empty request</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Available tagging sessions</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcTaggingSessions> GetAvailableTaggingSessions(rpcEmpty request, ServerCallContext context)
        {
            rpcTaggingSessions result = AvailableTaggingSessionsToRpc();
            return Task.FromResult(result);
        }

        /// <summary>
        /// Subscribes to the service level notifications which currently allows a caller to pass
        /// a subscription token and ability to receive new available tagging session (or removal)
        /// notifications.
        /// </summary>
        /// <param name="request">A subscription token which allows caller to pass a same value
        /// to unsubscribe the session</param>
        /// <param name="responseStream">The stream which allows to post async service-level notification to the caller for new or removed
        /// tagging session event</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Task</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task SubscribeToService(rpcSubscriptionToken request, IServerStreamWriter<rpcServiceNotification> responseStream, ServerCallContext context)
        {
            ServiceSubscription newService;
            lock (m_serviceLevelListeners)
            {
                foreach (ServiceSubscription subscription in m_serviceLevelListeners)
                {
                    if (subscription.SubscriptionToken == request.Value)
                    {
                        string reason = $"Subscription token is already in use";
                        string description = $"Subscription token {request.Value} is already in use in method 'SubscribeToService'";
                        var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                        LogException(exw, nameof(SubscribeToService), LogVerbosity.Warning);
                        throw exw;
                    }
                }
                // Create the listening object to know when to give up.
                newService = new(request.Value, responseStream, m_logger);
                m_serviceLevelListeners.Add(newService);
            }
            // Notify of connection
            NotifyServiceConnected(newService).Wait();
            // Keep calling until disconnection/unsubscribtion/cancelation/error/removed
            newService.Subscription.KeepSubscribed();
            lock (m_serviceLevelListeners)
            {
                if (m_serviceLevelListeners.Contains(newService))
                    m_serviceLevelListeners.Remove(newService);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Unsusbcribes this client from anymore notification going on for this candidate service
        /// </summary>
        /// <param name="request">Token used to simply right away the operation and gain a slight execution speed performance</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Task</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> UnsubscribeFromService(rpcSubscriptionToken request, ServerCallContext context)
        {
            ServiceSubscription? found = null;
            lock (m_serviceLevelListeners)
            {
                foreach (ServiceSubscription subscription in m_serviceLevelListeners)
                {
                    if (subscription.SubscriptionToken == request.Value)
                    {
                        found = subscription;
                        break;
                    }
                }
            }
            if (found != null)
            {
                found.Subscription.Unsubscribe();
            }
            return Task.FromResult(new rpcEmpty());
        }

        /// <summary>
        /// Joins (registrers) a client in an specific session
        /// </summary>
        /// <param name="request">Registration request composed of a valid session Id and eventual metadata</param>
        /// <param name="context">gRPC related context</param>
        /// <returns></returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcRegistrationToken> JoinSession(rpcRegistrationRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            lock (globalLock)
            {
                sessionId = request.SessionId;
                if (!m_taggingSessions.ContainsKey(sessionId) || !m_taggingSessions[sessionId].Advertised)
                {
                    string reason = $"Invalid session id while attempting to register";
                    string description = $"Cannot join session '{sessionId}'. The session can not be found or is not advertised anymore";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(JoinSession), LogVerbosity.Warning);
                    throw exw;
                }

                session = m_taggingSessions[sessionId];
            }
            // The outer and inner lock is necessary to add the client to the list
            SessionClient newClient = new SessionClient(m_logger);
            newClient.ClientInformation = request.ClientInformation;
            rpcRegistrationToken token = new();
            lock (session.SessionLock)
            {
                lock (globalLock)
                {
                    session.Clients.Add(token.Value, newClient);
                }
            }

            Logger?.LogInfo($"Client '{request.ClientInformation.Name}' has joined session '{sessionId}' with registration token {token.Value}");
            NotifySessionClientsChanged(sessionId);

            return Task.FromResult(token);
        }

        /// <summary>
        /// A client invokes this method to leave a session it has joined.
        /// </summary>
        /// <param name="request">The registration token</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> LeaveSession(rpcRegistrationToken request, ServerCallContext context)
        {
            string? registrationToken = request.Value;

            RemoveClientFromSession(registrationToken);
            return Task.FromResult(new rpcEmpty());
        }

        /// <summary>
        /// Retrieves the list of clients connected to the session joined by the specified client
        /// </summary>
        /// <param name="request">The registration token</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>List of clients</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcSessionClients> GetSessionClients(rpcRegistrationToken request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.Value);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.Value}' is invalid in method 'GetSessionClients'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    // Logging
                    LogException(exw, nameof(GetSessionClients), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }

            lock (session.SessionLock)
            {
                rpcSessionClients result = SessionClientsToRpc(sessionId);
                return Task.FromResult(result);
            }
        }

        public override Task<rpcSessionTime> GetSessionTime(rpcRegistrationToken request, ServerCallContext context)
        {
            rpcSessionTime reply = new()
            {
                Time = GetCurrentTime(),
                Scale = gTicksPerSecond
            };

            return Task.FromResult(reply);
        }

        private long GetCurrentTime()
        {
            DateTime referenceTime = new DateTime(2021, 01, 01);
            long result = DateTime.Now.Ticks - referenceTime.Ticks;
            return result;
        }

        /// <summary>
        /// Adds a tagging event to the session joined by the specified client
        /// </summary>
        /// <param name="request">The new tagging event including the registration token</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The identifier of the recorded tagging event</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcTaggingEventId> AddTaggingEvent(rpcAddEventRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'AddTaggingEvent'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(AddTaggingEvent), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                var newEvent = new rpcTaggingEvent()
                {
                    EventInformation = request.EventInformation
                };

                Logger?.LogVerbose($"Client '{RegistrationTokenToClientName(request.RegistrationToken)}' has added an event '{request.EventInformation.Label}' ({request.EventInformation.CueIn} --> {request.EventInformation.CueOut})");
                session.TaggingEvents.Add(newEvent);

                NotifyEventAdded(sessionId, newEvent, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcTaggingEventId() { Value = newEvent.Id });
            }
        }

        /// <summary>
        /// Removes a tagging event from a session
        /// </summary>
        /// <param name="request">A request wrapping the event to rmeove and the session in which it has to be removed</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> RemoveTaggingEvent(rpcIdentifyEventRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'RemoveTaggingEvent'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(RemoveTaggingEvent), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            rpcTaggingEvent? removedEvent = null;
            lock (session.SessionLock)
            {
                removedEvent = session.TaggingEvents.Find((x) => { return x.Id == request.EventId; });
                if (removedEvent != null)
                {
                    session.TaggingEvents.Remove(removedEvent);
                }
            }
            Logger?.LogVerbose($"Client '{RegistrationTokenToClientName(request.RegistrationToken)}' has removed the event with id {request.EventId}");

            if (removedEvent != null)
            {
                NotifyEventRemoved(sessionId, request.EventId, RegistrationTokenToClient(request.RegistrationToken));
            }

            return Task.FromResult(new rpcEmpty());
        }

        /// <summary>
        /// Updates an event in a session
        /// </summary>
        /// <param name="request">The request including the new event along the registration token</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> UpdateTaggingEvent(rpcUpdateEventRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'UpdateTaggingEvent'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(UpdateTaggingEvent), LogVerbosity.Warning);
                    throw exw;
                }

                session = m_taggingSessions[sessionId];
            }

            rpcTaggingEvent? te = null;
            lock (session.SessionLock)
            {
                te = session.TaggingEvents.Find((x) => { return x.Id == request.TaggingEvent.Id; });
                if (te != null)
                {
                    te.EventInformation = request.TaggingEvent.EventInformation;
                }
            }

            if (te != null)
            {
                Logger?.LogVerbose($"Client '{RegistrationTokenToClientName(request.RegistrationToken)}' has updated the event '{te.EventInformation.Label}' ({te.EventInformation.CueIn} --> {te.EventInformation.CueOut})");
                NotifyEventUpdated(sessionId, request.TaggingEvent, RegistrationTokenToClient(request.RegistrationToken));
                return Task.FromResult(new rpcEmpty());
            }

            string reason2 = $"Invalid specified event Id";
            string description2 = $"The specified event Id {request.TaggingEvent.Id} can not be found in method 'UpdateTaggingEvent'";
            var exw2 = new RpcException(new Status(StatusCode.InvalidArgument, description2), reason2);
            LogException(exw2, nameof(UpdateTaggingEvent), LogVerbosity.Warning, request.RegistrationToken);
            throw exw2;
           }

        /// <summary>
        /// Retrieves a single event in a session
        /// </summary>
        /// <param name="request">The request including the session identifier and the identifier of the event to retrieve</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The retrieved event</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcTaggingEvent> GetTaggingEvent(rpcIdentifyEventRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'GetTaggingEvent'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetTaggingEvent), LogVerbosity.Warning);
                    throw exw;
                }

                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                rpcTaggingEvent? te = session.TaggingEvents.Find((x) => { return x.Id == request.EventId; });
                if (te != null)
                {
                    return Task.FromResult(te);
                }


            }  

            string reason2 = $"Invalid specified event Id";
            string description2 = $"The specified event Id {request.EventId} can not be found in method 'GetTaggingEvent'";
            var exw2 = new RpcException(new Status(StatusCode.InvalidArgument, description2), reason2);
            LogException(exw2, nameof(GetTaggingEvent), LogVerbosity.Warning, request.RegistrationToken);
            throw exw2;

        }
        
        /// <summary>
        /// Gets the list a background tagging event in the specified range
        /// </summary>
        /// <param name="request">The operation request including the registration token and the interval</param>
        /// <param name="responseStream">The response</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Task object</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public async override Task GetTaggingEvents(rpcGetEventsRequest request, IServerStreamWriter<rpcTaggingEvent> responseStream, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'GetTaggingEvents'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetTaggingEvents), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }

            List<rpcTaggingEvent>? selectedTaggingEvents = null;

            lock (session.SessionLock)
            {
                static bool FindEvent(rpcTaggingEvent x, long lowerBound, long upperBound)
                {
                    bool r1 = (x.EventInformation.CueIn >= lowerBound);
                    bool r2 = (x.EventInformation.CueIn <= upperBound);

                    return r1 && r2;
                }
               
                Predicate<rpcTaggingEvent> check = (rpcTaggingEvent x) => { return FindEvent(x, request.LowerBound, request.UpperBound);  };
     
                selectedTaggingEvents = new(session.TaggingEvents.FindAll(new Predicate<rpcTaggingEvent>(check)));
            }
            // Return all of the entities within the range to the caller
            foreach (rpcTaggingEvent taggingEvent in selectedTaggingEvents)
            {
                await responseStream.WriteAsync(taggingEvent);
            }
        }

        /// <summary>
        /// InitiateGame acts as a begining if a game. It takes a timestamp as
        /// an input value, which specifies the moment at which the game supposedly began.
        /// </summary>
        /// <param name="request">Includes the registration token associated to the calling client and 
        /// the game start time as a timestamp.
        /// </param>
        /// <param name="context">gRPC related context</param>
        /// <returns>An object of type gameid</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcGameId> InitiateGame(rpcInitiateGameRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'InitiateGame'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(InitiateGame), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                if (session.RunningGame != null)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"A game is currently running and a new game cannot be started before ending the current one in method 'InitiateGame'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(InitiateGame), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                rpcGame? previousGame = session.Games.LastOrDefault();
                if (previousGame != null)
                {
                    if (request.Time < previousGame.CueOut)
                    {
                        string reason = $"Invalid time argument";
                        string description = $"You can not start a game at a time that overlaps with other games in method 'InitiateGame'. The game with Id {previousGame.Id} has a cueOut at {previousGame.CueOut} while the InitiateGame request has a time of {request.Time}";
                        var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                        LogException(exw, nameof(InitiateGame), LogVerbosity.Warning, request.RegistrationToken);
                        throw exw;
                    }
                }
                rpcGame game = new rpcGame() { CueIn = request.Time, CueOut = -1 };
                
                Logger?.LogVerbose($"Client '{RegistrationTokenToClientName(request.RegistrationToken)}' has initiated a game at {request.Time} (game Id: {game.Id}, current time: {GetCurrentTime()})");

                session.Games.Add(game);
                session.RunningGame = game;

                NotifyGameInitiated(sessionId, game.Id, game.CueIn, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcGameId(game.Id));
            }

        }

        /// <summary>
        /// EndGame acts as a means to put an end a game. It takes a timestamp as
        /// an input value, which specifies the moment at which the game supposedly did end.
        /// </summary>
        /// <param name="request">The request of ending a running game</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> EndGame(rpcEndGameRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'EndGame'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(EndGame), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                if (session.RunningGame == null)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"No game is currently running and a therefore cannot be ended in method 'EndGame'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(EndGame), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                rpcGame runningGame = session.RunningGame;
                if (request.Time < runningGame.CueIn)
                {
                    string reason = $"Invalid time argument";
                    string description = $"You can not end a game at a time preceding its start time in method 'EndGame'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(EndGame), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                // If there is a running period, then stop it at the same time as the game.
                if (session.RunningPeriod != null)
                {
                    rpcPeriod runningPeriod = session.RunningPeriod;
                    runningPeriod.CueOut = request.Time;
                    session.RunningPeriod = null;
                    NotifyPeriodEnded(sessionId, runningPeriod.Id, runningPeriod.CueOut, RegistrationTokenToClient(request.RegistrationToken));
                }

                Logger?.LogVerbose($"Client '{RegistrationTokenToClientName(request.RegistrationToken)}' has ended the game (with Id: {session.RunningGame.Id}) at {request.Time} (current time: {GetCurrentTime()}");
                runningGame.CueOut = request.Time;
                session.RunningGame = null;

                NotifyGameEnded(sessionId, runningGame.Id, runningGame.CueOut, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcEmpty() { });
            }
        }

        /// <summary>
        /// Annotates the specified game. The game must exist. The metadata may have been associated
        /// to the specified item prior to this call or not at all. 
        /// When successful, the metadata replace the existing metadata of the game which you 
        /// can retrieve from the GetGame method.
        /// </summary>
        /// <param name="request">The request of annotating a game</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> AnnotateGame(rpcAnnotateGameRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'AnnotateGame'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(AnnotateGame), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                rpcGame? game = session.Games.Find((g) => { return g.Id == request.GameId; });
                if (game == null)
                {
                    string reason = $"Invalid game Id";
                    string description = $"The requested game could not be found in method 'AnnotateGame'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(AnnotateGame), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                Logger?.LogVerbose($"Client '{RegistrationTokenToClientName(request.RegistrationToken)}' has annotated the game with Id {game.Id}");
                game.Metadata = request.Metadata;

                NotifyGameAnnotated(sessionId, game.Id, game.Metadata, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcEmpty());
            }
        }

        /// <summary>
        /// GetRunningGameId returns the currently running game Id. If no game is
        /// running, returns an object rpcTaggingGameId.invalid
        /// </summary>
        /// <param name="request">The request of retrieving a gameId</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The identifier of the current game or an invalid identifier</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcGameId> GetRunningGameId(rpcRegistrationToken request, ServerCallContext context)
        {

            TaggingSessionData session = null;
            string sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.Value);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.Value}' is invalid in method 'GetRunningGameId'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetRunningGameId), LogVerbosity.Warning);
                    throw exw;
                }

                session = m_taggingSessions[sessionId];
            }

            lock (session.SessionLock)
            {
                if (session.RunningGame == null)
                {
                    return Task.FromResult(rpcGameId.Invalid);
                }
                else
                {
                    return Task.FromResult(new rpcGameId(session.RunningGame.Id));
                }
            }

        }

        /// <summary>
        /// GetGame returns an object of type tagginggame which contains all of the information
        /// about the game. This includes the game metadata and the list of inclosed periods.
        /// You must provide the game Id of which you would like to retieve the game information.
        /// </summary>
        /// <param name="request">The get game request which includes the registration token and the identifier of the game to retrieve</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The game or an execption</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcGame> GetGame(rpcGetGameRequest request, ServerCallContext context)
        {

            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'GetGame'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    // Logging
                    LogException(exw, nameof(GetGame), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                rpcGame? game = session.Games.Find((g) => { return g.Id == request.GameId; });
                if (game == null)
                {
                    string reason = $"Invalid game Id";
                    string description = $"The requested game could not be found in method 'GetGame'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetGame), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                return Task.FromResult(game);
            }
        }
        
        /// <summary>
        /// Starts a period within a game. The game must be running.
        /// </summary>
        /// <param name="request">The start period request</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The identifier of the running period</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        /// 
        public override Task<rpcPeriodId> InitiatePeriod(rpcInitiatePeriodRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'InitiatePeriod'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(InitiatePeriod), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                if (session.RunningGame == null)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"No game is currently running which is mandatory to start a period in method 'InitiatePeriod'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(InitiatePeriod), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                if (session.RunningPeriod != null)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"A period is already running in method 'InitiatePeriod'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(InitiatePeriod), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                rpcGame runningGame = session.RunningGame;
                if (request.Time < runningGame.CueIn)
                {
                    string reason = $"Invalid time argument";
                    string description = $"You can not start a period at a time preceding the start time of the game in method 'InitiatePeriod'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(InitiatePeriod), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                rpcPeriod previousPeriod = runningGame.Periods.LastOrDefault();
                if (previousPeriod != null)
                {
                    if (request.Time < previousPeriod.CueOut)
                    {
                        string reason = $"Invalid time argument";
                        string description = $"You can not initiate a period at a time preceding the end of the last period in method 'InitiatePeriod'";
                        var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                        LogException(exw, nameof(InitiatePeriod), LogVerbosity.Warning, request.RegistrationToken);
                        throw exw;
                    }
                }
                rpcPeriod newPeriod = new rpcPeriod(session.RunningGame.Id) { CueIn = request.Time, CueOut = -1 };

                Logger?.LogVerbose($"Client '{RegistrationTokenToClientName(request.RegistrationToken)}' has initiated a period at {request.Time} (period Id: {newPeriod.Id}, current time: {GetCurrentTime()})");

                runningGame.Periods.Add(newPeriod);
                session.RunningPeriod = newPeriod;

                NotifyPeriodInitiated(sessionId, newPeriod.Id, newPeriod.CueIn, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(newPeriod.Id);
            }
        }

        /// <summary>
        /// Ends a period from a game.
        /// </summary>
        /// <param name="request">The end period request</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> EndPeriod(rpcEndPeriodRequest request, ServerCallContext context)
        {
            TaggingSessionData session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'EndPeriod'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(EndPeriod), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                if (session.RunningPeriod == null)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"No period is currently running in method 'EndPeriod'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(EndPeriod), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                rpcGame? runningGame = session.RunningGame;
                if (runningGame == null)
                {
                    string reason = $"Internal error";
                    string description = $"The running game could not be retrieved in method 'EndPeriod'";
                    var exw = new RpcException(new Status(StatusCode.Internal, description), reason);
                    LogException(exw, nameof(EndPeriod), LogVerbosity.Error, request.RegistrationToken);
                    throw exw;
                }
                rpcPeriod runningPeriod = session.RunningPeriod;
                if (request.Time < runningPeriod.CueIn)
                {
                    string reason = $"Invalid time argument";
                    string description = $"You can not end a period at a time preceding its start time in method 'EndPeriod'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(EndPeriod), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                Logger?.LogVerbose($"Client '{RegistrationTokenToClientName(request.RegistrationToken)}' has ended the period (with Id: {runningPeriod.Id}) at {request.Time} (current time: {GetCurrentTime()}");

                runningPeriod.CueOut = request.Time;
                session.RunningPeriod = null;

                NotifyPeriodEnded(sessionId, runningPeriod.Id, runningPeriod.CueOut, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcEmpty());
            }
        }

        /// <summary>
        /// Annotates the specified period. The game must exist. The metadata may have been associated
        /// to the specified item prior to this call or not at all. 
        /// When successful, the metadata replace the existing metadata of the period which you 
        /// can retrieve from the GetPeriod method.
        /// </summary>
        /// <param name="request">The annotate period request</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> AnnotatePeriod(rpcAnnotatePeriodRequest request, ServerCallContext context)
        {

            TaggingSessionData? session = null;
            string? sessionId = null;
            // First try to find the associated session 
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'AnnotatePeriod'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(AnnotatePeriod), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                // Find the game which contains the period to annotate. The period may or may not 
                // be running.
                rpcGame? game = session.Games.Find((g) => { return g.Id == request.PeriodId.ParentGameId; });
                if (game == null)
                {
                    string reason = $"Invalid game Id in period Id";
                    string description = $"The specified period could not be found in method 'AnnotatePeriod'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(AnnotatePeriod), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                // From the game, extract the desired period to annotate
                rpcPeriod? period = null;
                foreach (rpcPeriod p in game.Periods)
                {
                    if (p.Id.Id == request.PeriodId.Id)
                    {
                        period = p;
                        break;
                    }
                }
                if (period == null)
                {
                    string reason = $"Invalid period Id for specified game Id";
                    string description = $"The specified period could not be retrieved in method 'AnnotatePeriod'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(AnnotatePeriod), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                Logger?.LogVerbose($"Client '{RegistrationTokenToClientName(request.RegistrationToken)}' has annotated the period with Id {period.Id} in game with Id {game.Id}");

                // And then set the metadata from the provided metadata.
                period.Metadata = request.Metadata;

                NotifyPeriodAnnotated(sessionId, period.Id, period.Metadata, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcEmpty());
            }
        }

        /// <summary>
        /// Gets the identifier of the running pair {game, period} of the specified session. If no value
        /// is available at the time, it returns an invalid identifier pair.
        /// </summary>
        /// <param name="request">The registration token</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The identifier of the running period</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcPeriodId> GetRunningPeriodId(rpcRegistrationToken request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.Value);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.Value}' is invalid in method 'GetRunningPeriodId'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetRunningPeriodId), LogVerbosity.Warning);
                    throw exw;
                }

                session = m_taggingSessions[sessionId];
            }

            lock (session.SessionLock)
            {
                if (session.RunningGame == null || session.RunningPeriod == null)
                {
                    return Task.FromResult(rpcPeriodId.Invalid);
                }
                return Task.FromResult(session.RunningPeriod.Id);
            }
        }

        /// <summary>
        /// Retrieves a past or present period from a session
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The requested period</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcPeriod> GetPeriod(rpcGetPeriodRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            // First try to find the associated session 
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'GetPeriod'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetPeriod), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                // Find the game which contains the period to retrieve. The period may or may not 
                // be running.
                rpcGame? game = session.Games.Find((g) => { return g.Id == request.PeriodId.ParentGameId; });
                if (game == null)
                {
                    string reason = $"Invalid game Id in specified period Id";
                    string description = $"The requested game could not be found in method 'GetPeriod'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetPeriod), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                // From the game, extract the desired period
                rpcPeriod? period = null;
                foreach (rpcPeriod p in game.Periods)
                {
                    if (p.Id.Id == request.PeriodId.Id)
                    {
                        period = p;
                        break;
                    }
                }
                if (period == null)
                {
                    string reason = $"Invalid period Id for specified game Id";
                    string description = $"The specified period could not be retrieved in method 'GetPeriod'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetPeriod), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                // Finally, return to the caller the period.
                return Task.FromResult(period);
            }
        }

        /// <summary>
        /// Starts a new game time at the specified game time. A game time is an information that may
        /// conflict with the timestamps associated to tagging events, so that instead of relying on
        /// these timestamps, we can use game time timestamps. The start game time begins a sequence
        /// of operation. Starting a game time can not affect a currently running game time which must
        /// therefore be stopped beforehand.
        /// </summary>
        /// <returns>The identifier of the game time which has been started.</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcGameTimeId> StartGameTime(rpcStartGameTimeRequest request, ServerCallContext context)
        {
            TaggingSessionData session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'StartGameTime'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(StartGameTime), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                if (session.RunningGameTime != null)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"A game time is currently running and a new game time cannot be started before ending the current one in method 'StartGameTime'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(StartGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                rpcGameTime newGameTime = new rpcGameTime()
                {
                    Type = request.Type,
                    Frequency = request.Frequency
                };


                newGameTime.GameTimePoints.Add(request.GameTimePoint);
                newGameTime.State = rpcGameTimeState.Started;

                session.GameTimes.Add(newGameTime);
                session.RunningGameTime = newGameTime;

                NotifyGameTimeTransitioned(sessionId, newGameTime.Id, newGameTime.State, request.GameTimePoint, RegistrationTokenToClient(request.RegistrationToken));
                return Task.FromResult(new rpcGameTimeId(newGameTime.Id));
            }
        }

        /// <summary>
        /// Pauses a running game time. This requires using method StartGameTime before being able
        /// to pause the game time.
        /// </summary>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> PauseGameTime(rpcPauseGameTimeRequest request, ServerCallContext context)
        {
            TaggingSessionData session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'PauseGameTime'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(PauseGameTime), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                if (session.RunningGameTime == null)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"No game time is currently running in method 'PauseGameTime'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(PauseGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                rpcGameTime runningGameTime = session.RunningGameTime;

                if ((runningGameTime.State != rpcGameTimeState.Started) && (runningGameTime.State != rpcGameTimeState.Resumed))
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"The game time must be 'Started' or 'Resumed' in method 'PauseGameTime'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(PauseGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                rpcGameTimePoint lastTimePoint = runningGameTime.GameTimePoints.LastOrDefault();

                if (lastTimePoint == null)
                {
                    string reason = $"Internal inconsistency";
                    string description = $"A game time has no game time points in method 'PauseGameTime'";
                    var exw = new RpcException(new Status(StatusCode.Internal, description), reason);
                    LogException(exw, nameof(PauseGameTime), LogVerbosity.Error, request.RegistrationToken);
                    throw exw;
                }

                if (request.GameTimePoint.Time < lastTimePoint.Time)
                {
                    string reason = $"Invalid time argument";
                    string description = $"The time argument in game time commands must be increasing in method 'PauseGameTime'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(PauseGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                // This always appends the new point at the end as it is assumed to be the most recent point
                // chronologically.
                runningGameTime.GameTimePoints.Add(request.GameTimePoint);
                runningGameTime.State = rpcGameTimeState.Paused;

                NotifyGameTimeTransitioned(sessionId, runningGameTime.Id, runningGameTime.State, request.GameTimePoint, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcEmpty());
            }
        }

        /// <summary>
        /// Resumes a game time for which StartGameTime has been called, that is is running and has been paused by calling PauseGameTime
        /// </summary>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> ResumeGameTime(rpcResumeGameTimeRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'ResumeGameTime'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(ResumeGameTime), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                if (session.RunningGameTime == null)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"No game time is currently running in method 'ResumeGameTime'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(ResumeGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                rpcGameTime runningGameTime = session.RunningGameTime;

                if (runningGameTime.State != rpcGameTimeState.Paused)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"The game time must be 'Paused' in method 'ResumeGameTime'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(ResumeGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                rpcGameTimePoint lastTimePoint = runningGameTime.GameTimePoints.LastOrDefault();

                if (lastTimePoint == null)
                {
                    string reason = $"Internal inconsistency";
                    string description = $"A game time has no game time points in method 'ResumeGameTime'";
                    var exw = new RpcException(new Status(StatusCode.Internal, description), reason);
                    LogException(exw, nameof(ResumeGameTime), LogVerbosity.Error, request.RegistrationToken);
                    throw exw;
                }

                if (request.Time < lastTimePoint.Time)
                {
                    string reason = $"Invalid time argument";
                    string description = $"The time argument in game time commands must be increasing in method 'ResumeGameTime'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(ResumeGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                var newTimePoint = new rpcGameTimePoint(request.Time, lastTimePoint.GameTime);
                // This always appends the new point at the end as it is assumed to be the most recent point
                // chronologically.
                runningGameTime.GameTimePoints.Add(newTimePoint);
                runningGameTime.State = rpcGameTimeState.Resumed;

                NotifyGameTimeTransitioned(sessionId, runningGameTime.Id, rpcGameTimeState.Resumed, newTimePoint, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcEmpty());
            }
        }

        /// <summary>
        /// Stops a running a game time.
        /// </summary>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> StopGameTime(rpcStopGameTimeRequest request, ServerCallContext context)
        {

            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'StopGameTime'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(StopGameTime), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                if (session.RunningGameTime == null)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"No game time is currently running in method 'StopGameTime'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(StopGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                rpcGameTime runningGameTime = session.RunningGameTime;

                if ((runningGameTime.State != rpcGameTimeState.Resumed) && (runningGameTime.State != rpcGameTimeState.Started))
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"The game time must be 'Started' or 'Resumed' in method 'StopGameTime'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(StopGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                rpcGameTimePoint lastTimePoint = runningGameTime.GameTimePoints.LastOrDefault();

                if (lastTimePoint == null)
                {
                    string reason = $"Internal inconsistency";
                    string description = $"A game time has no game time points in method 'StopGameTime'";
                    var exw = new RpcException(new Status(StatusCode.Internal, description), reason);
                    LogException(exw, nameof(StopGameTime), LogVerbosity.Error, request.RegistrationToken);
                    throw exw;
                }

                if (request.GameTimePoint.Time < lastTimePoint.Time)
                {
                    string reason = $"Invalid time argument";
                    string description = $"The time argument in game time commands must be increasing in method 'StopGameTime'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(StopGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }

                // This always appends the new point at the end as it is assumed to be the most recent point
                // chronologically.
                runningGameTime.GameTimePoints.Add(request.GameTimePoint);
                runningGameTime.State = rpcGameTimeState.Stopped;

                session.RunningGameTime = null;

                NotifyGameTimeTransitioned(sessionId, runningGameTime.Id, runningGameTime.State, request.GameTimePoint, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcEmpty());
            }
        }

        /// <summary>
        /// Corrects the game time. This method allows you to specify a time shift that will
        /// be applied to the last entry of the currently running game time.
        /// DeltaTime is an int64 value by which we want to shift the entries.
        /// Successive calls will produce a cumulative effect.
        /// A negative value will shift the entries backwards (towards the past).
        /// A positive value will shift the etnries forwards (towards the future).
        /// </summary>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcEmpty> CorrectGameTime(rpcCorrectGameTimeRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'CorrectGameTime'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(CorrectGameTime), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                if (session.RunningGameTime == null)
                {
                    string reason = $"Invalid operation for current state";
                    string description = $"No game time is currently running in method 'CorrectGameTime'";
                    var exw = new RpcException(new Status(StatusCode.FailedPrecondition, description), reason);
                    LogException(exw, nameof(CorrectGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                long deltaTime = request.DeltaTime;
                if (deltaTime == 0)
                {
                    return Task.FromResult(new rpcEmpty());
                }
                rpcGameTime gameTime = session.RunningGameTime;
                rpcGameTimePoint lastPoint = gameTime.GameTimePoints.LastOrDefault();
                if (lastPoint == null)
                {
                    string reason = $"Internal inconsistency";
                    string description = $"Current game time has no time points defined in method 'CorrectGameTime'";
                    var exw = new RpcException(new Status(StatusCode.Internal, description), reason);
                    LogException(exw, nameof(CorrectGameTime), LogVerbosity.Error, request.RegistrationToken);
                    throw exw;
                }

                if (gameTime.State == rpcGameTimeState.Paused)
                {
                    long deltaGameTime = (deltaTime * gameTime.Frequency) / gTicksPerSecond;
                    lastPoint.Time += deltaTime;
                    lastPoint.GameTime += deltaGameTime;
                }
                else
                {
                    lastPoint.Time += deltaTime;
                }

                NotifyGameTimeCorrected(sessionId, gameTime.Id, lastPoint, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcEmpty());
            }
        }

        /// <summary>
        /// Gets the identifier of the currently running game time in the specified session, or 
        /// an invalid identifier if nothing runs at the time.
        /// </summary>
        /// <param name="request">The request of retrieving a game time id</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The identifier of the game time or an invalid game time identifer</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcGameTimeId> GetCurrentGameTimeId(rpcRegistrationToken request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.Value);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.Value}' is invalid in method 'GetCurrentGameTimeId'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);

                    LogException(exw, nameof(GetCurrentGameTimeId), LogVerbosity.Warning);
                    throw exw;
                }

                session = m_taggingSessions[sessionId];
            }

            lock (session.SessionLock)
            {
                if (session.RunningGameTime == null)
                {
                    return Task.FromResult(rpcGameTimeId.Invalid);
                }
                return Task.FromResult(new rpcGameTimeId(session.RunningGameTime.Id));
            }
        }

       
        /// <summary>
        /// Gets a game time identified by its unique identifier which is composed of a
        /// parent session id, the game number in the session and the game time number 
        /// within this game.
        /// </summary>
        /// <param name="request">The request allowing to address the session and retrieve the unique game id to retrieve</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The requested game time</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcGameTime> GetGameTime(rpcGetGameTimeRequest request, ServerCallContext context)
        {
            TaggingSessionData session = null;
            string sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'GetGameTime'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    // Logging
                    LogException(exw, nameof(GetGameTime), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                rpcGameTime? result = session.GameTimes.Find((x) => { return x.Id == request.GameTimeId; });
                // Something is wrong, log and throw
                if (result == null)
                {
                    string reason = $"Invalid game time Id";
                    string description = $"The requested game time could not be found in method 'GetGameTime'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetGameTime), LogVerbosity.Warning, request.RegistrationToken);
                    throw exw;
                }
                return Task.FromResult(result);
            }
        }

        #region event filter management

        /// <summary>
        /// The caller adds a filter to the session that he has registered with.
        /// </summary>
        /// <param name="request">The filter information plus the registration token</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>An object including the filter Id which was just allocated to the new filter</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcFilterId> AddFilter(rpcAddFilterRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'AddFilter'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(AddFilter), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                rpcFilter newFilter = new rpcFilter()
                {
                    FilterInformation = request.FilterInformation
                };

                session.Filters.Add(newFilter);

                NotifyFilterAdded(sessionId, newFilter, RegistrationTokenToClient(request.RegistrationToken));

                return Task.FromResult(new rpcFilterId() { Value = newFilter.Id });
            }
        }

        /// <summary>
        /// GetFilter retrieves a filter from a session, provided the registration token and the filter
        /// identifier, the value of which is returned from AddFilter
        /// </summary>
        /// <param name="request">The registration token along the filter Id</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcFilter> GetFilter(rpcIdentifyFilterRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;

            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.RegistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.RegistrationToken}' is invalid in method 'GetFilter'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetFilter), LogVerbosity.Warning);
                    throw exw;
                }

                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                rpcFilter? f = session.Filters.Find((x) => { return x.Id == request.FilterId.Value; });
                if (f != null)
                {
                    return Task.FromResult(f);
                }
            }
            string reason2 = $"Invalid specified filter Id";
            string description2 = $"The specified filter Id {request.FilterId.Value} can not be found in method 'GetFilter'";
            var exw2 = new RpcException(new Status(StatusCode.InvalidArgument, description2), reason2);
            LogException(exw2, nameof(GetFilter), LogVerbosity.Warning, request.RegistrationToken);
            throw exw2;
        }

        /// <summary>
        /// Retrieves all of the filters currently stored in the caller's session. This method
        /// requires a registration token which the caller optained as part of registration to
        /// the specified session.
        /// </summary>
        /// <param name="request">The registration token which is composed of a value and some metadata</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>An object of type rpcTaggingEventFilter.Reply which includes a list of filters that the caller can take advantage of to apply filtering to retrieved events</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public override Task<rpcGetFiltersReply> GetFilters(rpcRegistrationToken request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(request.Value);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.Value}' is invalid in method 'GetFilters'";
                    RpcException exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(GetFilters), LogVerbosity.Warning);
                    throw exw;
                }

                session = m_taggingSessions[sessionId];
            }
            lock (session.SessionLock)
            {
                rpcGetFiltersReply reply = new();
                foreach (rpcFilter fi in session.Filters)
                {
                    reply.Filters.Add(fi);
                }
                return Task.FromResult(reply);
            }
        }

        #endregion event filter management

        #region notificationManagement

        /// <summary>
        /// SubscribeToSession subscribes a client to session-level notifications
        /// </summary>
        /// <param name="request">The registration token</param>
        /// <param name="responseStream">The notification stream channel which allows to write async notifications to the client</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Operation status</returns>
        /// <exception cref="RpcException">Exception thrown when an error or inconsistency is detected</exception>
        public async override Task SubscribeToSession(rpcRegistrationToken request, IServerStreamWriter<rpcSessionNotification> responseStream, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            string registrationToken = request.Value;
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(registrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.Value}' is invalid in method 'SubscribeToSession'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(SubscribeToSession), LogVerbosity.Warning);
                    throw exw;
                }
                session = m_taggingSessions[sessionId];
            }

            SessionClient client = null;
            lock (session.SessionLock)
            {
                if (!session.Clients.ContainsKey(registrationToken))
                {
                    string reason = $"Invalid registration token";
                    string description = $"The registration token '{request.Value}' is invalid in method 'SubscribeToSession'";
                    var exw = new RpcException(new Status(StatusCode.InvalidArgument, description), reason);
                    LogException(exw, nameof(SubscribeToSession), LogVerbosity.Warning);
                    throw exw;
                }

                // We are allowed to create it based on the above condition
                client = session.Clients[registrationToken];
            }

            // <------ Once successfullyor not resuslting we are outside the lock context.

            Logger?.LogInfo($"Client '{RegistrationTokenToClientName(registrationToken)}' has subscribed to session '{sessionId}'");

            // If the caller managed to subscribe after calling unsubscribe without
            // this back-to-back call detecting the transition, we unsubscribe early in that case

            if (client.Subscription.IsSubscribed)
                client.Subscription.Unsubscribe();

            client.Subscription.Subscribe(responseStream);
            if (client.Activity == rpcActivityReport.None)
                client.Activity = rpcActivityReport.Listening;

            NotifySessionConnected(client);
            NotifySessionClientsChanged(sessionId);

            // This will return when the client calls UnsubscribeFromSession
            client.Subscription.KeepSubscribed();

            Logger?.LogWarning($"Client '{RegistrationTokenToClientName(registrationToken)}' has been unsubscribed from session '{sessionId}'");
            NotifySessionClientsChanged(sessionId);
            ClearSessionOnCondition(sessionId);
        }

        /// <summary>
        /// Unsubscribes the caller from the session in which it is currently subscribed
        /// </summary>
        /// <param name="request">The request which includes the registration token in which the client is registered</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>The operation status</returns>
        public override Task<rpcEmpty> UnsubscribeFromSession(rpcRegistrationToken request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            string unregistrationToken = request.Value;
            Logger?.LogInfo($"Client '{RegistrationTokenToClientName(unregistrationToken)}' has unsubscribed from session '{sessionId}'");
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(unregistrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    return Task.FromResult(new rpcEmpty());
                }
                session = m_taggingSessions[sessionId];
            }

            SessionClient client = null;
            lock (session.SessionLock)
            {
                if (!session.Clients.ContainsKey(unregistrationToken))
                {
                    return Task.FromResult(new rpcEmpty());
                }

                client = session.Clients[unregistrationToken];
            }

            // Just unsubscribing is all it takes to make the server-side 
            // unsubscribed. 
            if (client.Subscription != null) // We are outside the lock
            { 
                client.Subscription.Unsubscribe();
            }

            NotifySessionClientsChanged(sessionId);
            ClearSessionOnCondition(sessionId);

            return Task.FromResult(new rpcEmpty());
        }

        /// <summary>
        /// ReportActivity is used by a client that is logged-in to notify the server from an automatic
        /// activity status change (which is not user initiated)
        /// </summary>
        /// <param name="request">The request includes the registration token and new status to report</param>
        /// <param name="context">gRPC related context</param>
        /// <returns>Operation status</returns>
        public override Task<rpcEmpty> ReportActivity(rpcReportActivityRequest request, ServerCallContext context)
        {
            TaggingSessionData? session = null;
            string? sessionId = null;
            string registrationToken = request.RegistrationToken;
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(registrationToken);
                if (string.IsNullOrEmpty(sessionId))
                {
                    return Task.FromResult(new rpcEmpty());
                }
                session = m_taggingSessions[sessionId];
            }

            SessionClient? client = null;
            lock (session.SessionLock)
            {
                if (!session.Clients.ContainsKey(registrationToken))
                {
                    return Task.FromResult(new rpcEmpty());
                }

                client = session.Clients[registrationToken];
            }
            bool changed = (client.Activity != request.Activity);
            client.Activity = request.Activity;

            if (changed)
                NotifySessionClientsChanged(sessionId);   

            return Task.FromResult(new rpcEmpty());
        }
        #endregion notificationManagement

        #region Utilities and helpers


        /// <summary>
        /// Retrieves the session Id in which the specified client has registered.
        /// </summary>
        /// <param name="clientToken">The client registration token</param>
        /// <returns>The sessionId or null</returns>
        private string? RegistrationTokenToSessionId(string clientToken)
        {
            TaggingSessionData session = null;
            string? result = null;

            lock (globalLock)
            {
                foreach (var item in m_taggingSessions)
                {
                    session = item.Value;
                    if ((session.Clients == null) || (session.Clients.Count == 0)) continue;
                    if (session.Clients.ContainsKey(clientToken))
                    {
                        result = item.Key;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieves the client descriptor based on its registration token within any session
        /// </summary>
        /// <param name="clientToken">The token value</param>
        /// <returns>The client or null if not found</returns>
        private SessionClient? RegistrationTokenToClient(string clientToken)
        {
            TaggingSessionData? session = null;

            lock (globalLock)
            {
                foreach (var item in m_taggingSessions)
                {
                    session = item.Value;
                    if ((session.Clients == null) || (session.Clients.Count == 0)) continue;
                    if (session.Clients.ContainsKey(clientToken))
                    {
                        return session.Clients[clientToken];
                    }
                }
            }
            return null;
        }
        private string RegistrationTokenToClientName(string clientToken)
        {
            return RegistrationTokenToClient(clientToken)?.ClientInformation?.Name;
        }

        /// <summary>
        /// Produces an object suitable to send to client as an available tagging session list
        /// </summary>
        /// <returns>The object</returns>
        private rpcTaggingSessions AvailableTaggingSessionsToRpc()
        {
            rpcTaggingSessions tsList = new rpcTaggingSessions();
            lock (globalLock)
            {
                foreach (var item in m_taggingSessions)
                {
                    TaggingSessionData tag = item.Value;
                    if (!tag.Advertised)
                        continue;
                    rpcTaggingSession session = new rpcTaggingSession()
                    {
                        SessionDescription = tag.SessionInformation,
                        SessionId = new rpcSessionId(item.Key)
                    };
                    tsList.Sessions.Add(session);
                }
            }
            return tsList;
        }

        /// <summary>
        /// Packages the session client list associated with the specified session in a way that
        /// can be sent to the client.
        /// </summary>
        /// <param name="sessionId">The sessionId identifying the session</param>
        /// <returns>The object to send to the client</returns>
        private rpcSessionClients SessionClientsToRpc(string sessionId)
        {
            rpcSessionClients result = new();

            TaggingSessionData session = null; 
            lock (globalLock)
            {
                if (!m_taggingSessions.ContainsKey(sessionId))
                { // No such session, the returned list is empty
                    return result;
                }
                session = m_taggingSessions[sessionId];
            }

            lock (session.SessionLock)
            {
                if ((session.Clients == null) || (session.Clients.Count == 0))
                {
                    return result;
                }
                foreach (SessionClient client in session.Clients.Values)
                {
                    rpcSessionClient sessionClient = new rpcSessionClient()
                    {
                        Id = client.PublicId,
                        Information = client.ClientInformation,
                        IsSubscribed = client.Subscription.IsSubscribed,
                        Activity = client.Activity
                    };
                    result.ClientList.Add(sessionClient);
                }
            }

            return result;
        }

        private void NotifyAvailableSessionsChange()
        {
            // need to launch in task since otherwise if we unsubscribe we get a crash
            Task.Delay(5).ContinueWith(arg =>
            {
                ServiceSubscription[] listeners;
                lock (m_serviceLevelListeners)
                {
                    listeners = m_serviceLevelListeners.ToArray();
                }
                for (int i = listeners.Length - 1; i >= 0; i--)
                {
                    // Notify all of the listeners
                    try
                    {
                        rpcServiceNotification notification = new rpcServiceNotification();
                        notification.SessionListChanged = AvailableTaggingSessionsToRpc();
                        listeners[i].Subscription.PostNotification(notification);
                    }
                    catch (Exception ex)
                    {
                        listeners[i].Subscription.Unsubscribe();
                        Logger?.LogError(String.Format("An error has occured while attempting to notify subscriber with token {0} for session listing. Subscriber has been unsubscribed.", listeners[i].SubscriptionToken), ex);
                        // Mark as disconnected in any case above.
                    }
                }
            });
        }
        private async Task NotifyServiceConnected(ServiceSubscription listener)
        {
            try
            {
                if (listener.Subscription.IsSubscribed)
                {
                    rpcServiceNotification notification = new rpcServiceNotification();
                    notification.Connected = new rpcConnectedNotification();
                    await listener.Subscription.NotifyAsync(notification);
                }
            }
            catch (Exception ex)
            {
                Logger?.LogError(String.Format("An error has occured while attempting to notify listener for service connection."), ex);
            }
        }

        private async Task NotifySessionConnected(SessionClient client)
        {
            try
            {
                if (client.Subscription.IsSubscribed)
                {
                    rpcSessionNotification notification = new rpcSessionNotification();
                    notification.Connected = new rpcConnectedNotification();
                    await client.Subscription.NotifyAsync(notification);
                    
                }
            }
            catch (Exception ex)
            {
                Logger?.LogError($"An error has occured while attempting to notify client '{client.ClientInformation.Name}' for successful connection.", ex);
            }
        }

        /// <summary>
        /// Notifies all session listeners that a tagging session has just been closed
        /// </summary>
        /// <param name="sessionId">The session that has been closed</param>
        private void NotifySessionClosed(string sessionId)
        {
            Task.Delay(5).ContinueWith(arg =>
            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if ((session.Clients == null) || (session.Clients.Count == 0))
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed)
                        {
                            rpcSessionNotification notification = new();
                            notification.SessionClosed = new rpcSessionClosedNotification();
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for session closing. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };
                }
            });
        }

        private void NotifySessionClientsChanged(string sessionId)
        {
            TaggingSessionData? session = null;

            lock (globalLock)
            {
                if (!m_taggingSessions.ContainsKey(sessionId))
                {
                    return;
                }
                session = m_taggingSessions[sessionId];
            }

            SessionClient[]? clients = null;
            lock (session.SessionLock)
            {
                if (session.Clients == null || session.Clients.Count == 0)
                {
                    return;
                }
                // We copy the client pointers in a table which we won't modify this way we can run
                // unsubscribe without having to be paranoid about concurreny. Clients which get
                // unsubscribed will keep the subscription state and that's all we will need to 
                // rely on.
                clients = new SessionClient[session.Clients.Count];
                session.Clients.Values.CopyTo(clients, 0);
            }
            foreach (SessionClient client in clients)
            {
                try
                {
                    if (client.Subscription.IsSubscribed)
                    {
                        rpcSessionNotification notification = new();
                        notification.ClientListChanged = new(SessionClientsToRpc(sessionId));
                        client.Subscription.PostNotification(notification);
                    }
                }
                catch (Exception ex)
                {
                    client.Subscription.Unsubscribe();
                    Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for session's client list changed. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                };


            }
        }

        private void NotifyEventAdded(string sessionId, rpcTaggingEvent taggingEvent, SessionClient originator)
        {
            Task.Delay(5).ContinueWith(arg =>
            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }


                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && client != originator)
                        {
                            rpcSessionNotification notification = new();
                            notification.TaggingEventAdded = new(taggingEvent);
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for an event addition. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };


                }
            });
        }

        private void NotifyEventUpdated(string sessionId, rpcTaggingEvent taggingEvent, SessionClient originator)
        {

            Task.Delay(5).ContinueWith(arg =>
            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && client != originator)
                        {
                            rpcSessionNotification notification = new();
                            notification.TaggingEventUpdated = new(taggingEvent);
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for an event update. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };


                }

            });
        }

        private void NotifyEventRemoved(string sessionId, string taggingEventId, SessionClient originator)
        {
            Task.Delay(5).ContinueWith(arg =>

            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && (client != originator))
                        {
                            rpcSessionNotification notification = new();
                            notification.TaggingEventRemoved = new(taggingEventId);
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for an event removal. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };


                }
            });
        }


        private void NotifyGameInitiated(string sessionId, string gameId, long time, SessionClient originator)
        {
            Task.Delay(5).ContinueWith(arg =>
            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && (client != originator))
                        {
                            rpcSessionNotification notification = new();
                            notification.GameInitiated = new(gameId)
                            {
                                Time = time
                            };
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for a game start. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };

                }
            });
        }

        private void NotifyGameEnded(string sessionId, string gameId, long time, SessionClient originator)
        {
            Task.Delay(5).ContinueWith(arg =>
            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && (client != originator))
                        {
                            rpcSessionNotification notification = new();
                            notification.GameEnded = new(gameId)
                            {
                                Time = time
                            };
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for a game end. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };

                }
            });
        }

        private void NotifyGameAnnotated(string sessionId, string gameId, rpcMetadata metadata, SessionClient originator)
        {
            Task.Delay(5).ContinueWith(arg =>
            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && (client != originator))
                        {
                            rpcSessionNotification notification = new();
                            notification.GameAnnotated = new(gameId, metadata);
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for a game end. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };
                }
            });
        }


        private void NotifyPeriodInitiated(string sessionId, rpcPeriodId periodId, long time, SessionClient originator)
        {
            Task.Delay(5).ContinueWith(arg =>
            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && (client != originator))
                        {
                            rpcSessionNotification notification = new();
                            notification.PeriodInitiated = new(periodId)
                            {
                                Time = time
                            };
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for a game start. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };

                }
            });
        }

        private void NotifyPeriodEnded(string sessionId, rpcPeriodId periodId, long time, SessionClient originator)
        {
            Task.Delay(5).ContinueWith(arg =>

            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && (client != originator))
                        {
                            rpcSessionNotification notification = new();
                            notification.PeriodEnded = new(periodId)
                            {
                                Time = time
                            };
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for a game end. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };

                }
            });
        }

        private void NotifyPeriodAnnotated(string sessionId, rpcPeriodId periodId, rpcMetadata metadata, SessionClient originator)
        {
            Task.Delay(5).ContinueWith(arg =>
            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && (client != originator))
                        {
                            rpcSessionNotification notification = new();
                            notification.PeriodAnnotated = new(periodId, metadata);
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for a game end. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };

                }
            });
        }

        private void NotifyGameTimeTransitioned(string sessionId, 
                                                string gameTimeId, 
                                                rpcGameTimeState transition, 
                                                rpcGameTimePoint timePoint, 
                                                SessionClient originator)
        {
            Task.Delay(5).ContinueWith(arg =>
            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && (client != originator))
                        {
                            rpcSessionNotification notification = new();
                            notification.GameTimeTransitioned = new(gameTimeId, transition, timePoint);
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for a game start. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };

                }
            });
        }

        private void NotifyGameTimeCorrected(string sessionId, 
                                             string gameTimeId,
                                             rpcGameTimePoint correctedTimePoint,
                                             SessionClient originator)
        {
            Task.Delay(5).ContinueWith(arg =>
            {
                TaggingSessionData? session = null;
                lock (globalLock)
                {
                    if (!m_taggingSessions.ContainsKey(sessionId))
                    {
                        return;
                    }
                    session = m_taggingSessions[sessionId];
                }

                SessionClient[]? clients = null;
                lock (session.SessionLock)
                {
                    if (session.Clients == null || session.Clients.Count == 0)
                    {
                        return;
                    }
                    // We copy the client pointers in a table which we won't modify this way we can run
                    // unsubscribe without having to be paranoid about concurreny. Clients which get
                    // unsubscribed will keep the subscription state and that's all we will need to 
                    // rely on.
                    clients = new SessionClient[session.Clients.Count];
                    session.Clients.Values.CopyTo(clients, 0);
                }

                foreach (SessionClient client in clients)
                {
                    try
                    {
                        if (client.Subscription.IsSubscribed && (client != originator))
                        {
                            rpcSessionNotification notification = new();
                            notification.GameTimeCorrected = new(gameTimeId, correctedTimePoint);
                            client.Subscription.PostNotification(notification);
                        }
                    }
                    catch (Exception ex)
                    {
                        client.Subscription.Unsubscribe();
                        Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for a game start. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                    };

                }
            });
        }

        private async void NotifyFilterAdded(string sessionId, rpcFilter filter, SessionClient originator)
        {
            TaggingSessionData? session = null;
            lock (globalLock)
            {
                if (!m_taggingSessions.ContainsKey(sessionId))
                {
                    return;
                }
                session = m_taggingSessions[sessionId];
            }

            SessionClient[]? clients = null;
            lock (session.SessionLock)
            {
                if (session.Clients == null || session.Clients.Count == 0)
                {
                    return;
                }
                // We copy the client pointers in a table which we won't modify this way we can run
                // unsubscribe without having to be paranoid about concurreny. Clients which get
                // unsubscribed will keep the subscription state and that's all we will need to 
                // rely on.
                clients = new SessionClient[session.Clients.Count];
                session.Clients.Values.CopyTo(clients, 0);
            }

            foreach (SessionClient client in clients)
            {
                try
                {
                    if (client.Subscription.IsSubscribed && (client != originator))
                    {
                        rpcSessionNotification notification = new();
                        notification.FilterAdded = new(filter);
                        client.Subscription.PostNotification(notification);
                    }
                }
                catch (Exception ex)
                {
                    client.Subscription.Unsubscribe();
                    Logger?.LogError(string.Format("An error has occured while attempting to notify client '{0}' for a filter addition. The client has now been unsubscribed", client.ClientInformation.Name), ex);
                };
            }
        }

        /// <summary>
        /// Removes the client from the associated session
        /// </summary>
        /// <param name="registrationToken">The token associated with the client at the time he registered with the session</param>
        private void RemoveClientFromSession(string registrationToken)
        {
            string? sessionId;
            TaggingSessionData session = null;
            lock (globalLock)
            {
                sessionId = RegistrationTokenToSessionId(registrationToken);
                if (sessionId == null)
                {
                    return;
                }
                session = m_taggingSessions[sessionId];
            }

            string clientName = RegistrationTokenToClientName(registrationToken);

            lock (session.SessionLock)
            {
                if (session.Clients.ContainsKey(registrationToken) == false)
                {
                    return;
                }

                SessionClient client = session.Clients[registrationToken];
                if (client.Subscription.IsSubscribed)
                {
                    client.Subscription.Unsubscribe();
                }
                lock (globalLock)
                {
                    session.Clients.Remove(registrationToken);
                }
            }

            Logger?.LogInfo($"Client '{clientName}' has left session '{sessionId}'. {session.Clients.Count} clients are still connected");

            NotifySessionClientsChanged(sessionId);
            ClearSessionOnCondition(sessionId);
        }

        private void ClearSessionOnCondition(string sessionId)
        {
            lock (globalLock)
            {
                if (!m_taggingSessions.ContainsKey(sessionId))
                {
                    return;
                }

                // We check if the session is advertised or 
                // clients are subscribed, and for each condition we perform an action

                TaggingSessionData session = m_taggingSessions[sessionId];

                if (session.Advertised)
                    return;

                int count = 0;
                int clientCount = session.Clients.Count;
                foreach (SessionClient client in session.Clients.Values)
                {
                    if (client.Subscription.IsSubscribed)
                        count++;
                }
                if (count == 0)
                {
                    m_taggingSessions.Remove(sessionId);
                    Logger?.LogInfo($"The closed session '{sessionId}' is now definitely released since it was closed and has no more subscribed client among its {clientCount} clients");
                }
                else
                {
                    // This is just for logging. When client unsubscribes, we have to wait 
                    // until the last client unsubscribes to definitely release the session
                    Logger?.LogInfo($"The closed session '{sessionId}' can not be released yet since it has {clientCount} clients including {count} who are subscribed");
                }
            }
        }

        private void LogException(RpcException ex, string inMethod, LogVerbosity level, string? fromRegistrationToken = null)
        {
            string errorDescription = $"An error has been detected in method '{inMethod}'. Error code: {ex?.StatusCode}, Message: {ex?.Message}, Details: {ex?.Status.Detail}. ";
            if (!string.IsNullOrEmpty(fromRegistrationToken))
            {
                string clientName = RegistrationTokenToClientName(fromRegistrationToken);
                if (!string.IsNullOrEmpty(clientName))
                {
                    errorDescription += $"Request was issued by client '{clientName} ({fromRegistrationToken}).'";
                }
            }
            if (level == LogVerbosity.Warning)
            {
                Logger?.LogWarning(errorDescription);
            }
            else
            {
                Logger?.LogError(errorDescription);
            }
        }
        #endregion Utilities and helpers
        
        #region Lifecycle management

        /// <summary>
        /// Invoke this method prior to calling the dispose method to ensure that all clients are released and marked as disconnected
        /// </summary>
        public void PrepareForShutdown()
        {
            lock (globalLock)
            {
                // 1. Close all tagging sessions
                // 2. Remove all sessions

                try
                {
                    foreach (var item in m_taggingSessions)
                    {
                        item.Value.Advertised = false;

                        NotifySessionClosed(item.Key);
                        NotifyAvailableSessionsChange();
                    }
                    // no need to notify again. The client will automatically detect disconnect. 

                    // This is required because this service provider will no longer exist after dispose is called on it. So we need to 
                    // notify all clients and unsubscribe all of them.

                    foreach (TaggingSessionData session in m_taggingSessions.Values)
                    {
                        foreach (SessionClient client in session.Clients.Values)
                        {
                            if (client.Subscription.IsSubscribed)
                            {
                                client.Subscription.Unsubscribe();
                            }
                        }
                    }


                    m_taggingSessions.Clear();

                    lock (m_serviceLevelListeners)
                    {
                        foreach (ServiceSubscription subscription in m_serviceLevelListeners)
                        {
                            subscription.Subscription.Unsubscribe();
                        }
                    }

                    Logger?.LogInfo($"PrepareShutdown completed.");
                }
                catch (Exception ex)
                {
                    Logger?.LogError($"Failed completing PrepareShutdown. Reason: {ex}");
                };
            }
        }
        #endregion Lifecycle management
    }
}
