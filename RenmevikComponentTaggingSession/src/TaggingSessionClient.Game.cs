/*
 * Forwards game and period lifecycle requests (start, end, annotate, query) from this client to
 * the tagging session service over gRPC, and turns the service's game and period notifications
 * into local events. Each request method follows the same steps. It returns without calling when
 * no service proxy exists, checks the clock, and builds a request carrying m_registrationToken
 * with any time converted from local to server units. It then sends the request with the caller's
 * cancellation token, and on failure logs and rethrows the error wrapped in
 * TaggingSessionException. Times go out through LocalToServerTime and come back through
 * ServerToLocalTime, both resting on the clock offset kept by the synchronization loop.
 */
using Renmevik.Component.TaggingSession;
using Grpc.Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.GameInitiated"/>
        /// </summary>
        public event GameInitiatedHandler GameInitiated;

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.GameEnded"/>
        /// </summary>
        public event GameEndedHandler GameEnded;

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.GameAnnotated"/>
        /// </summary>
        public event GameAnnotatedHandler GameAnnotated;

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.PeriodInitiated"/>
        /// </summary>
        public event PeriodInitiatedHandler PeriodInitiated;

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.PeriodEnded"/>
        /// </summary>
        public event PeriodEndedHandler PeriodEnded;

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.PeriodAnnotated"/>
        /// </summary>
        public event PeriodAnnotatedHandler PeriodAnnotated;

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.InitiateGameAsync"/>
        /// </summary>
        public async Task<string> InitiateGameAsync(long atTime = -1, CancellationToken cancellationToken = default)
        {
            // m_serviceClient is only set by JoinSessionAsync and is set back to null by
            // LeaveSessionAsync, so outside a joined session this call does nothing and returns
            // null instead of throwing; callers must read null as "not connected".
            if (m_serviceClient == null)
                return null;

            // Runs before the request is built because LocalToServerTime returns -1 while no
            // offset is known. This turns that case into a ClockNotInitialized or
            // ClocksNotSynchronized exception instead of sending -1 as a time. It sits outside the
            // try block, so this exception is neither logged nor re-wrapped.
            ThrowExceptionOnInvalidClockState();

            TaggingSessionService.rpcGameId result = null;
            try
            {
                // An atTime of -1 means "now" and is replaced by the current local clock reading.
                // For example, with a local Scale of 1000, a server Scale of 10,000,000 and an
                // offset of 30,000,000, a local time of 6000 becomes 6000 × 10,000,000 / 1000 +
                // 30,000,000 = 90,000,000.
                TaggingSessionService.rpcInitiateGameRequest request = new()
                {
                    Time = atTime != -1 ? LocalToServerTime(atTime) : LocalToServerTime(m_clock.Time),
                    RegistrationToken = m_registrationToken
                };
                // Passing the token through CallOptions lets the caller abort the gRPC call; the
                // abort then arrives in the catch block as an exception and is rethrown wrapped
                // like any other failure.
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                TaggingSessionService.rpcGameId retGameId = await m_serviceClient.InitiateGameAsync(request, callOptions);
                result = retGameId;
            }
            catch (Exception ex)
            {
                // When Logger is null the logging is skipped, but the wrapped rethrow still
                // happens.
                Logger?.LogError($"TaggingSessionClient - Failed to start a game in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
            // This line is only reached when the call returned, because every failure is rethrown,
            // so result is set here; the string is the game id assigned by the server.
            return result.Value;
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.EndGameAsync"/>
        /// </summary>
        public async Task EndGameAsync(long atTime = -1, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return;

            // The clock check happens for the same reason as in InitiateGameAsync: the end time is
            // converted to server units below.
            ThrowExceptionOnInvalidClockState();

            try
            {
                // As when starting a game, -1 stands for the current local clock time.
                TaggingSessionService.rpcEndGameRequest request = new()
                {
                    Time = atTime != -1 ? LocalToServerTime(atTime) : LocalToServerTime(m_clock.Time),
                    RegistrationToken = m_registrationToken
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                // The response carries nothing that is used; completing without an exception is
                // the only sign the service accepted the end.
                await m_serviceClient.EndGameAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to end a game in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.AnnotateGameAsync"/>
        /// </summary>
        public async Task AnnotateGameAsync(string gameId, IMetadata metadata, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return;

            // The clock check is made even though an annotation carries no time, so an
            // unsynchronized client cannot annotate a game either.
            ThrowExceptionOnInvalidClockState();

            try
            {
                // The metadata is converted to its gRPC form, and gameId is sent as given with no
                // local check.
                TaggingSessionService.rpcAnnotateGameRequest request = new()
                {
                    Metadata = DataConversion.ToGrpc(metadata),
                    RegistrationToken = m_registrationToken,
                    GameId = gameId
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                await m_serviceClient.AnnotateGameAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to annotate game {gameId} in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.GetRunningGameIdAsync"/>
        /// </summary>
        public async Task<string> GetRunningGameIdAsync(CancellationToken cancellationToken = default)
        {
            // No clock check is made here, since no time is converted in either direction.
            if (m_serviceClient == null)
                return null;

            TaggingSessionService.rpcGameId result = null;
            try
            {
                // The request is only the registration token, which identifies this client and its
                // session to the service.
                TaggingSessionService.rpcRegistrationToken request = new() { Value = m_registrationToken };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                TaggingSessionService.rpcGameId retGameId = await m_serviceClient.GetRunningGameIdAsync(request, callOptions);
                result = retGameId;
                // The service signals "no running game" with the rpcGameId.Invalid sentinel;
                // comparing Value against it maps that case to null, so callers get either a real
                // id or null.
                return result.Value != TaggingSessionService.rpcGameId.Invalid.Value ? result.Value : null;
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to get current game in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.GetGameAsync"/>
        /// </summary>
        public async Task<IGame> GetGameAsync(string gameId, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return null;

            // A clock check is required here because the game's time stamps are converted to local
            // time on return.
            ThrowExceptionOnInvalidClockState();

            try
            {
                TaggingSessionService.rpcGetGameRequest request = new()
                {
                    RegistrationToken = m_registrationToken,
                    GameId = gameId
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                TaggingSessionService.rpcGame game = await m_serviceClient.GetGameAsync(request, callOptions);

                // ServerToLocalTime is passed as a converter, so every time stamp in the returned
                // game is in local clock units; if the offset has been reset since the check
                // above, those times come back as -1.
                return DataConversion.FromGrpc(game, ServerToLocalTime);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to get game {gameId} in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.InitiatePeriodAsync"/>
        /// </summary>
        public async Task<IPeriodId> InitiatePeriodAsync(long atTime = -1, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return null;

            // Required because the start time is converted to server units.
            ThrowExceptionOnInvalidClockState();

            TaggingSessionService.rpcPeriodId result = null;
            try
            {
                // The same rule as for games applies: -1 means the current local clock time.
                TaggingSessionService.rpcInitiatePeriodRequest request = new()
                {
                    Time = atTime != -1 ? LocalToServerTime(atTime) : LocalToServerTime(m_clock.Time),
                    RegistrationToken = m_registrationToken
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                TaggingSessionService.rpcPeriodId retPeriodId = await m_serviceClient.InitiatePeriodAsync(request, callOptions);
                result = retPeriodId;
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to start a period in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
            // DataConversion maps the gRPC period id to the IPeriodId type that callers use for
            // later period calls.
            return DataConversion.FromGrpc(result);
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.EndPeriodAsync"/>
        /// </summary>
        public async Task EndPeriodAsync(long atTime = -1, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return;

            ThrowExceptionOnInvalidClockState();

            try
            {
                // -1 again means the current local clock time.
                TaggingSessionService.rpcEndPeriodRequest request = new()
                {
                    Time = atTime != -1 ? LocalToServerTime(atTime) : LocalToServerTime(m_clock.Time),
                    RegistrationToken = m_registrationToken
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                // Completion without an exception is the only success signal; the reply is not
                // read.
                await m_serviceClient.EndPeriodAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to end a period in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.AnnotatePeriodAsync"/>
        /// </summary>
        public async Task AnnotatePeriodAsync(IPeriodId periodId, IMetadata metadata, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return;

            ThrowExceptionOnInvalidClockState();

            try
            {
                // Both the period id and the metadata are converted to their gRPC forms before
                // sending.
                TaggingSessionService.rpcAnnotatePeriodRequest request = new()
                {
                    Metadata = DataConversion.ToGrpc(metadata),
                    RegistrationToken = m_registrationToken,
                    PeriodId = DataConversion.ToGrpc(periodId)
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                await m_serviceClient.AnnotatePeriodAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                // The log message reads periodId.Id, so a non-null periodId is assumed here.
                Logger?.LogError($"TaggingSessionClient - Failed to annotate period {periodId.Id} in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.GetRunningPeriodIdAsync"/>
        /// </summary>
        public async Task<IPeriodId> GetRunningPeriodIdAsync(CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return null;

            // Unlike GetRunningGameIdAsync, this query requires synchronized clocks, although it
            // converts no time.
            ThrowExceptionOnInvalidClockState();

            TaggingSessionService.rpcPeriodId result = null;
            try
            {
                TaggingSessionService.rpcRegistrationToken request = new() { Value = m_registrationToken };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                TaggingSessionService.rpcPeriodId retPeriodId = await m_serviceClient.GetRunningPeriodIdAsync(request, callOptions);
                result = retPeriodId;
                // The conversion is done inside the try block, so a failure while mapping the
                // reply is logged and wrapped like a call failure.
                return DataConversion.FromGrpc(result);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to get current period in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGamePeriodHandler.<see cref="IGamePeriodHandler.GetPeriodAsync"/>
        /// </summary>
        public async Task<IPeriod> GetPeriodAsync(IPeriodId periodId, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return null;

            ThrowExceptionOnInvalidClockState();

            try
            {
                TaggingSessionService.rpcGetPeriodRequest request = new()
                {
                    RegistrationToken = m_registrationToken,
                    PeriodId = DataConversion.ToGrpc(periodId)
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                TaggingSessionService.rpcPeriod rpcPeriod = await m_serviceClient.GetPeriodAsync(request, callOptions);

                // ServerToLocalTime is passed as a converter so that the period's time stamps are
                // in local units.
                return DataConversion.FromGrpc(rpcPeriod, ServerToLocalTime);
            }
            catch (Exception ex)
            {
                // Here periodId is logged through its string form rather than its Id.
                Logger?.LogError($"TaggingSessionClient - Failed to get period {periodId} in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Notification handler
        /// </summary>
        /// <param name="gameId">The notified game Id</param>
        /// <param name="atTime">The time for the notified game start</param>
        private void NotifyGameInitiated(string gameId, long atTime)
        {
            Logger?.LogVerbose($"TaggingSessionClient - An game start {gameId} has been notified.");

            // The notified start time is in server units and is converted before GameInitiated is
            // raised; if the clocks are not synchronized at that moment, subscribers receive -1.
            GameInitiated?.Invoke(this, gameId, ServerToLocalTime(atTime));
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Notification handler
        /// </summary>
        /// <param name="gameId">The notified game Id</param>
        /// <param name="atTime">The time for the notified game end</param>
        private void NotifyGameEnded(string gameId, long atTime)
        {
            Logger?.LogVerbose($"TaggingSessionClient - A game end {gameId} has been notified.");

            // The end time is converted in the same way as the start time, giving -1 while no
            // offset is known.
            GameEnded?.Invoke(this, gameId, ServerToLocalTime(atTime));
        }

        /// <summary>
        /// A metadata update raises GameAnnotated; no time is converted, so this works even while
        /// the clocks are not synchronized.
        /// </summary>
        private void NotifyGameMetadataUpdated(string gameId, TaggingSessionService.rpcMetadata rpcMetadata)
        {
            Logger?.LogVerbose($"TaggingSessionClient - A game metadata update for {gameId} has been notified");

            GameAnnotated?.Invoke(this, gameId, DataConversion.FromGrpc(rpcMetadata));
        }

        /// <summary>
        /// Notification handler
        /// </summary>
        /// <param name="rpcPeriodId">The notified period Id (in grpc format)</param>
        /// <param name="atTime">The time for the notified period start</param>
        private void NotifyPeriodInitiated(TaggingSessionService.rpcPeriodId rpcPeriodId, long atTime)
        {
            Logger?.LogVerbose($"TaggingSessionClient - An period start {rpcPeriodId.Id} has been notified.");

            // Both the id and the time are converted, so subscribers get an IPeriodId and a local
            // time (-1 while no offset is known).
            PeriodInitiated?.Invoke(this, DataConversion.FromGrpc(rpcPeriodId), ServerToLocalTime(atTime));
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Notification handler
        /// </summary>
        /// <param name="rpcPeriodId">The notified period Id (in grpc format)</param>
        /// <param name="atTime">The time for the notified period end</param>
        private void NotifyPeriodEnded(TaggingSessionService.rpcPeriodId rpcPeriodId, long atTime)
        {
            Logger?.LogVerbose($"TaggingSessionClient - A period end {rpcPeriodId.Id} has been notified.");

            // The same conversions apply as for a period start.
            PeriodEnded?.Invoke(this, DataConversion.FromGrpc(rpcPeriodId), ServerToLocalTime(atTime));
        }

        private void NotifyPeriodMetadataUpdated(TaggingSessionService.rpcPeriodId rpcPeriodId, TaggingSessionService.rpcMetadata rpcMetadata)
        {
            Logger?.LogVerbose($"TaggingSessionClient - A period metadata update for {rpcPeriodId.Id} has been notified");

            // The metadata is converted from its gRPC form; no time conversion is involved.
            PeriodAnnotated?.Invoke(this, DataConversion.FromGrpc(rpcPeriodId), DataConversion.FromGrpc(rpcMetadata));
        }
    }
}
