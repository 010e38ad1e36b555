using System.Collections.Generic;

namespace TaggingSessionService
{
    /// <summary>
    /// Everything the service keeps about one tagging session: its description, its clients
    /// (by registration token) and what they tagged (events, games, periods, game times, filters).
    /// Access to the content is guarded by SessionLock.
    /// </summary>
    internal class TaggingSessionData
    {
        /// <summary>
        /// Creates an advertised session from the creation request
        /// </summary>
        /// <param name="sessionInformation">The name and description given at creation</param>
        internal TaggingSessionData(rpcSessionInformation sessionInformation)
        {
            SessionInformation = sessionInformation;
            Advertised = true;
        }

        #region Properties
        /// <summary>
        /// The name and description of the session
        /// </summary>
        internal rpcSessionInformation SessionInformation { get; }

        /// <summary>
        /// Tells if the session is listed among the available sessions (until it is closed)
        /// </summary>
        internal bool Advertised { get; set; }

        /// <summary>
        /// The lock guarding the content of the session
        /// </summary>
        internal object SessionLock { get; } = new object();

        /// <summary>
        /// The joined clients, by registration token
        /// </summary>
        internal Dictionary<string, SessionClient> Clients { get; } = new();

        /// <summary>
        /// The tagging events, in order of addition
        /// </summary>
        internal List<rpcTaggingEvent> TaggingEvents { get; } = new();

        /// <summary>
        /// The games, in order of start
        /// </summary>
        internal List<rpcGame> Games { get; } = new();

        /// <summary>
        /// The game currently running, or null
        /// </summary>
        internal rpcGame RunningGame { get; set; }

        /// <summary>
        /// The period currently running in the running game, or null
        /// </summary>
        internal rpcPeriod RunningPeriod { get; set; }

        /// <summary>
        /// The game times, in order of start
        /// </summary>
        internal List<rpcGameTime> GameTimes { get; } = new();

        /// <summary>
        /// The game time currently running (started, paused or resumed), or null
        /// </summary>
        internal rpcGameTime RunningGameTime { get; set; }

        /// <summary>
        /// The event filters, in order of addition
        /// </summary>
        internal List<rpcFilter> Filters { get; } = new();
        #endregion
    }
} // namespace TaggingSessionService
