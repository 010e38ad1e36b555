/*
 * Drives the session's game-time clock through the service: start, pause, resume, stop and
 * correction requests, two queries, and the notifications for state transitions and corrections.
 * Each request follows the same steps as the game and period calls: a proxy null check, a clock
 * check, a request with the registration token, a gRPC call with the caller's token, and failures
 * rethrown as TaggingSessionException. A game time point pairs a wall-clock time, converted to
 * server units, with a game-time value sent unchanged. Corrections are converted as durations,
 * without the offset.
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
        /// Implementation of the IGameTimeHandler.<see cref="IGameTimeHandler.GameTimeTransitioned"/>
        /// </summary>
        public event GameTimeTransitionedHandler GameTimeTransitioned;

        /// <summary>
        /// Implementation of the IGameTimeHandler.<see cref="IGameTimeHandler.GameTimeCorrected"/>
        /// </summary>
        public event GameTimeCorrectedHandler GameTimeCorrected;

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGameTimeHandler.<see cref="IGameTimeHandler.StartGameTimeAsync"/>
        /// </summary>
        public async Task<string> StartGameTimeAsync(GameTimeType type, long gameTimeFrequency, long time, long gameTime, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return null;

            ThrowExceptionOnInvalidClockState();

            TaggingSessionService.rpcGameTimeId result = null;
            try
            {
                // Only the wall-clock time is converted; type is mapped to its gRPC enum, and
                // gameTime and gameTimeFrequency are sent as they are. There is no "now" default
                // here: a time of -1 is sent as -1, because LocalToServerTime returns -1 for -1.
                TaggingSessionService.rpcStartGameTimeRequest request = new()
                {
                    Type = DataConversion.ToGrpc(type),
                    Frequency = gameTimeFrequency,
                    GameTimePoint = new TaggingSessionService.rpcGameTimePoint(LocalToServerTime(time), gameTime),
                    RegistrationToken = m_registrationToken
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                TaggingSessionService.rpcGameTimeId retGameTimeId = await m_serviceClient.StartGameTimeAsync(request, callOptions);
                result = retGameTimeId;
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to start a game time in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
            // result is always set here because every failure is rethrown; the value is the game
            // time id assigned by the server.
            return result.Value;
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGameTimeHandler.<see cref="IGameTimeHandler.PauseGameTimeAsync"/>
        /// </summary>
        public async Task PauseGameTimeAsync(long time, long gameTime, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return;

            ThrowExceptionOnInvalidClockState();

            try
            {
                // A pause records the wall-clock time and the game-time value at which the count
                // stopped.
                TaggingSessionService.rpcPauseGameTimeRequest request = new()
                {
                    GameTimePoint = new TaggingSessionService.rpcGameTimePoint(LocalToServerTime(time), gameTime),
                    RegistrationToken = m_registrationToken
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                await m_serviceClient.PauseGameTimeAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to pause a game time in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGameTimeHandler.<see cref="IGameTimeHandler.ResumeGameTimeAsync"/>
        /// </summary>
        public async Task ResumeGameTimeAsync(long time, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return;

            ThrowExceptionOnInvalidClockState();

            try
            {
                // A resume carries only a wall-clock time; no game-time value is sent.
                TaggingSessionService.rpcResumeGameTimeRequest request = new()
                {
                    Time = LocalToServerTime(time),
                    RegistrationToken = m_registrationToken
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                await m_serviceClient.ResumeGameTimeAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to resume a game time in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGameTimeHandler.<see cref="IGameTimeHandler.StopGameTimeAsync"/>
        /// </summary>
        public async Task StopGameTimeAsync(long time, long gameTime, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return;

            ThrowExceptionOnInvalidClockState();

            try
            {
                // Like a pause, a stop sends a wall-clock time paired with the game-time value.
                TaggingSessionService.rpcStopGameTimeRequest request = new()
                {
                    GameTimePoint = new TaggingSessionService.rpcGameTimePoint(LocalToServerTime(time), gameTime),
                    RegistrationToken = m_registrationToken
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                await m_serviceClient.StopGameTimeAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to stop a game time in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGameTimeHandler.<see cref="IGameTimeHandler.CorrectGameTimeAsync"/>
        /// </summary>
        public async Task CorrectGameTimeAsync(long correction, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return;

            ThrowExceptionOnInvalidClockState();

            try
            {
                // LocalToServerSpan rescales without adding the offset, because a correction is a
                // duration. For example, with a local Scale of 1000 and a server Scale of
                // 10,000,000, a correction of 500 becomes 500 × 10,000,000 / 1000 = 5,000,000. A
                // local Scale of 0 yields long.MinValue.
                TaggingSessionService.rpcCorrectGameTimeRequest request = new()
                {
                    DeltaTime = LocalToServerSpan(correction),
                    RegistrationToken = m_registrationToken
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                await m_serviceClient.CorrectGameTimeAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to correct a game time in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGameTimeHandler.<see cref="IGameTimeHandler.GetCurrentGameTimeIdAsync"/>
        /// </summary>
        public async Task<string> GetCurrentGameTimeIdAsync(CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return null;

            ThrowExceptionOnInvalidClockState();

            TaggingSessionService.rpcGameTimeId result = null;
            try
            {
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                // The registration token is wrapped through the rpcRegistrationToken constructor
                // rather than an initializer.
                TaggingSessionService.rpcGameTimeId retGameTimeId = await m_serviceClient.GetCurrentGameTimeIdAsync(new TaggingSessionService.rpcRegistrationToken(m_registrationToken), callOptions);
                result = retGameTimeId;
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to get current game time id in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
            // The rpcGameTimeId.Invalid sentinel means no game time is current and is mapped to
            // null.
            return result.Value != TaggingSessionService.rpcGameTimeId.Invalid.Value ? result.Value : null;
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the IGameTimeHandler.<see cref="IGameTimeHandler.GetGameTimeAsync"/>
        /// </summary>
        public async Task<IGameTime> GetGameTimeAsync(string gameTimeId, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return null;

            ThrowExceptionOnInvalidClockState();

            TaggingSessionService.rpcGameTime rpcGameTime = null;
            try
            {
                TaggingSessionService.rpcGetGameTimeRequest request = new()
                {
                    GameTimeId = gameTimeId,
                    RegistrationToken = m_registrationToken
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                TaggingSessionService.rpcGameTime retGameTime = await m_serviceClient.GetGameTimeAsync(request, callOptions);
                rpcGameTime = retGameTime;
                // ServerToLocalTime is passed as a converter, so the game time's time stamps are
                // returned in local units.
                return DataConversion.FromGrpc(rpcGameTime, ServerToLocalTime);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"Failed to get the game time {gameTimeId} in session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Notification handler
        /// </summary>
        /// <param name="gameTimeId">The notified game time Id</param>
        /// <param name="newState">The new game time state</param>
        /// <param name="rpcTimePoint">The time point of the notified transition</param>
        private void NotifyGameTimeTransitioned(string gameTimeId, TaggingSessionService.rpcGameTimeState newState, TaggingSessionService.rpcGameTimePoint rpcTimePoint)
        {
            Logger?.LogVerbose($"TaggingSessionClient - A game time transition {gameTimeId} has been notified.");

            // The new state is mapped to its local enum, and the time point's wall-clock part goes
            // through ServerToLocalTime; it becomes -1 while no offset is known.
            GameTimeTransitioned?.Invoke(this, gameTimeId, DataConversion.FromGrpc(newState), DataConversion.FromGrpc(rpcTimePoint, ServerToLocalTime));
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Notification handler
        /// </summary>
        /// <param name="gameTimeId">The notified game time Id</param>
        /// <param name="newPoint">The corrected time point</param>
        private void NotifyGameTimeCorrected(string gameTimeId, TaggingSessionService.rpcGameTimePoint newPoint)
        {
            Logger?.LogVerbose($"TaggingSessionClient - A game time correction for {gameTimeId} has been notified");

            // The corrected point is converted in the same way as a transition point before
            // GameTimeCorrected is raised.
            GameTimeCorrected?.Invoke(this, gameTimeId, DataConversion.FromGrpc(newPoint, ServerToLocalTime));
        }
    }
}
