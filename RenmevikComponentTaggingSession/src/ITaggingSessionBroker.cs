using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Broker to the tagging session service: lists, creates, closes and joins tagging sessions
    /// </summary>
    public interface ITaggingSessionBroker
    {
        /// <summary> The logger </summary>
        ILogger Logger { get; set; }

        /// <summary> Raised when the list of the available sessions changes </summary>
        event SessionListChangedHandler SessionListChanged;

        /// <summary> The endpoint ("host:port") of the service </summary>
        string EndPoint { get; }

        /// <summary> Connects to the service at the endpoint </summary>
        Task ConnectAsync(string endPoint, CancellationToken cancellationToken = default);

        /// <summary> Disconnects from the service </summary>
        Task DisconnectAsync(CancellationToken cancellationToken = default);

        /// <summary> Tells if the broker is connected to the service at the endpoint </summary>
        bool IsConnectedTo(string endPoint);

        /// <summary> Creates a session and returns its id </summary>
        Task<string> CreateTaggingSessionAsync(TaggingSessionInformation sessionInformation, CancellationToken cancellationToken = default);

        /// <summary> Closes a session </summary>
        Task CloseTaggingSessionAsync(string sessionId, CancellationToken cancellationToken = default);

        /// <summary> Gets the available sessions </summary>
        Task<IEnumerable<TaggingSessionInformation>> GetAvailableTaggingSessionsAsync(CancellationToken cancellationToken = default);

        /// <summary> Joins a session under the client name </summary>
        Task<ITaggingSessionClient> JoinSessionAsync(string sessionId, string clientName, CancellationToken cancellationToken = default);
    }
}
