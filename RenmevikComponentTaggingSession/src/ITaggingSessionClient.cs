using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A client joined to a tagging session (see <see cref="TaggingSessionBroker.JoinSessionAsync"/>):
    /// shares tagging events, games, periods and game times with the other clients of the session
    /// and is notified of theirs. Times are in units of the local <see cref="Clock"/>.
    /// </summary>
    public interface ITaggingSessionClient
    {
        #region Connection
        /// <summary> Raised when the connection to the service changes </summary>
        event ConnectionStateChangedHandler ConnectionStateChanged;

        /// <summary> Raised when the session has been closed </summary>
        event SessionClosedHandler SessionClosed;

        /// <summary> Raised when the list of the clients of the session changes </summary>
        event SessionClientsChangedHandler SessionClientsChanged;

        /// <summary> The logger </summary>
        ILogger Logger { get; set; }

        /// <summary> The connection to the service </summary>
        ConnectionState ConnectionState { get; }

        /// <summary> Leaves the session </summary>
        Task LeaveSessionAsync(CancellationToken cancellationToken = default);

        /// <summary> Gets the clients of the session </summary>
        Task<List<ISessionClient>> GetSessionClientsAsync(CancellationToken cancellationToken = default);

        /// <summary> Reports what this client does to the other clients </summary>
        Task ReportActivityAsync(ActivityReport activity, CancellationToken cancellationToken = default);
        #endregion

        #region Clock
        /// <summary> The local clock; setting it starts the synchronization with the service clock </summary>
        IClock Clock { set; }

        /// <summary> Tells if the local clock is synchronized with the service clock </summary>
        bool IsSynchronized { get; }

        /// <summary> Gets the service time and its scale (units per second) </summary>
        Task<Tuple<long, long>> GetSessionTimeAsync(CancellationToken cancellationToken = default);
        #endregion

        #region Tagging events
        /// <summary> Raised when another client has added a tagging event </summary>
        event TaggingEventAddedHandler TaggingEventAdded;

        /// <summary> Raised when another client has updated a tagging event </summary>
        event TaggingEventUpdatedHandler TaggingEventUpdated;

        /// <summary> Raised when another client has removed a tagging event </summary>
        event TaggingEventRemovedHandler TaggingEventRemoved;

        /// <summary> Adds a tagging event and returns its (shared) server id </summary>
        Task<string> AddTaggingEventAsync(EventDescription eventDescription, CancellationToken cancellationToken = default);

        /// <summary> Removes a tagging event </summary>
        Task RemoveTaggingEventAsync(string eventId, CancellationToken cancellationToken = default);

        /// <summary> Updates a tagging event </summary>
        Task UpdateTaggingEventAsync(string eventId, EventDescription eventDescription, CancellationToken cancellationToken = default);

        /// <summary> Gets a tagging event </summary>
        Task<EventDescription> GetTaggingEventAsync(string eventId, CancellationToken cancellationToken = default);

        /// <summary> Gets the tagging events that start in the range, by server id </summary>
        Task<IDictionary<string, EventDescription>> GetTaggingEventsAsync(long rangeIn = long.MinValue, long rangeOut = long.MaxValue, CancellationToken cancellationToken = default);

        /// <summary> Links a server event id to a local one </summary>
        void AddSharedToLocalEventMap(string serverId, long localId);

        /// <summary> Tells if a local event id is linked </summary>
        bool HasLocalEventInMap(long localId);

        /// <summary> Tells if a server event id is linked </summary>
        bool HasSharedEventInMap(string serverId);

        /// <summary> The server id linked to a local id, or null </summary>
        string SharedIdForLocalEventId(long eventId);

        /// <summary> The local id linked to a server id, or -1 </summary>
        long LocalIdForSharedEventId(string serverEventId);

        /// <summary> Unlinks a server event id </summary>
        bool RemoveSharedToLocalEventMap(string serverEventId);

        /// <summary> Unlinks every event </summary>
        void ResetSharedToLocalEventMap();
        #endregion

        #region Games and periods
        /// <summary> Raised when another client has started a game </summary>
        event GameInitiatedHandler GameInitiated;

        /// <summary> Raised when another client has ended a game </summary>
        event GameEndedHandler GameEnded;

        /// <summary> Raised when another client has annotated a game </summary>
        event GameAnnotatedHandler GameAnnotated;

        /// <summary> Raised when another client has started a period </summary>
        event PeriodInitiatedHandler PeriodInitiated;

        /// <summary> Raised when another client has ended a period </summary>
        event PeriodEndedHandler PeriodEnded;

        /// <summary> Raised when another client has annotated a period </summary>
        event PeriodAnnotatedHandler PeriodAnnotated;

        /// <summary> Starts a game at the time (-1: now) and returns its id </summary>
        Task<string> InitiateGameAsync(long atTime = -1, CancellationToken cancellationToken = default);

        /// <summary> Ends the running game at the time (-1: now) </summary>
        Task EndGameAsync(long atTime = -1, CancellationToken cancellationToken = default);

        /// <summary> Annotates a game </summary>
        Task AnnotateGameAsync(string gameId, IMetadata metadata, CancellationToken cancellationToken = default);

        /// <summary> The id of the running game, or null </summary>
        Task<string> GetRunningGameIdAsync(CancellationToken cancellationToken = default);

        /// <summary> Gets a game </summary>
        Task<IGame> GetGameAsync(string gameId, CancellationToken cancellationToken = default);

        /// <summary> Starts a period of the running game at the time (-1: now) and returns its id </summary>
        Task<IPeriodId> InitiatePeriodAsync(long atTime = -1, CancellationToken cancellationToken = default);

        /// <summary> Ends the running period at the time (-1: now) </summary>
        Task EndPeriodAsync(long atTime = -1, CancellationToken cancellationToken = default);

        /// <summary> Annotates a period </summary>
        Task AnnotatePeriodAsync(IPeriodId periodId, IMetadata metadata, CancellationToken cancellationToken = default);

        /// <summary> The id of the running period </summary>
        Task<IPeriodId> GetRunningPeriodIdAsync(CancellationToken cancellationToken = default);

        /// <summary> Gets a period </summary>
        Task<IPeriod> GetPeriodAsync(IPeriodId periodId, CancellationToken cancellationToken = default);
        #endregion

        #region Game time
        /// <summary> Raised when another client has started, paused, resumed or stopped a game time </summary>
        event GameTimeTransitionedHandler GameTimeTransitioned;

        /// <summary> Raised when another client has corrected the running game time </summary>
        event GameTimeCorrectedHandler GameTimeCorrected;

        /// <summary> Starts a game time and returns its id </summary>
        Task<string> StartGameTimeAsync(GameTimeType type, long gameTimeFrequency, long time, long gameTime, CancellationToken cancellationToken = default);

        /// <summary> Pauses the running game time </summary>
        Task PauseGameTimeAsync(long time, long gameTime, CancellationToken cancellationToken = default);

        /// <summary> Resumes the paused game time </summary>
        Task ResumeGameTimeAsync(long time, CancellationToken cancellationToken = default);

        /// <summary> Stops the running game time </summary>
        Task StopGameTimeAsync(long time, long gameTime, CancellationToken cancellationToken = default);

        /// <summary> Shifts the last point of the running game time </summary>
        Task CorrectGameTimeAsync(long correction, CancellationToken cancellationToken = default);

        /// <summary> The id of the running game time, or null </summary>
        Task<string> GetCurrentGameTimeIdAsync(CancellationToken cancellationToken = default);

        /// <summary> Gets a game time </summary>
        Task<IGameTime> GetGameTimeAsync(string gameTimeId, CancellationToken cancellationToken = default);
        #endregion
    }
}
