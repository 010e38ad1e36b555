using Renmevik.Component.TaggingSession;
using System.Collections.Generic;
using System.Linq;

namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// We maintain two TaggingEvent Id spaces: a local one (typically an number that is incremented)
        /// and a server -shared- one which is provided by the service upon addition of the tagging event. The server allocated is granted again through notification to the actual local client (this one) as well as to the other clients (this is a client of the shared session).
        /// To link the local tagging event to the shared one, we maintains a simple map associating server ids -> client ids
        /// The map is updated when the tagging event creation notification is received from the server
        /// As we don't expect tagging event to be removed frequently during a session, we keep the association for the rest of the session.

        private Dictionary<string, long> m_serverToLocalEventId = new Dictionary<string, long>();

        /// <summary>
        /// Throws if the server id is already mapped; each server id may link to one local id only.
        /// </summary>
        public void AddSharedToLocalEventMap(string serverId, long localId)
        {
            lock (m_serverToLocalEventId)
                m_serverToLocalEventId.Add(serverId, localId);
        }

        /// <summary>
        /// Linear scan over values, O(n) per call.
        /// </summary>
        public bool HasLocalEventInMap(long localId)
        {
            lock (m_serverToLocalEventId)
                return m_serverToLocalEventId.ContainsValue(localId);
        }

        public bool HasSharedEventInMap(string serverId)
        {
            lock (m_serverToLocalEventId)
                return m_serverToLocalEventId.ContainsKey(serverId);
        }

        /// <summary>
        /// Returns null if unmapped; if several server ids share a local id, the first found is
        /// returned.
        /// </summary>
        public string SharedIdForLocalEventId(long eventId)
        {
            lock (m_serverToLocalEventId)
            {
                if (!m_serverToLocalEventId.ContainsValue(eventId))
                    return null;

                // Reverse lookup is a linear search because the map is keyed by server id.
                return m_serverToLocalEventId.FirstOrDefault(x => x.Value == eventId).Key;
            }
        }

        /// <summary>
        /// -1 signals that no local id is mapped.
        /// </summary>
        public long LocalIdForSharedEventId(string serverEventId)
        {
            lock (m_serverToLocalEventId)
            {
                if (!m_serverToLocalEventId.ContainsKey(serverEventId))
                    return -1;

                return m_serverToLocalEventId[serverEventId];
            }
        }

        public bool RemoveSharedToLocalEventMap(string serverEventId)
        {
            lock (m_serverToLocalEventId)
            {
                return m_serverToLocalEventId.Remove(serverEventId);
            }
        }

        /// <summary>
        /// Clears every association, for example when a session is left or rejoined.
        /// </summary>
        public void ResetSharedToLocalEventMap()
        {
            lock (m_serverToLocalEventId)
                m_serverToLocalEventId.Clear();
        }

        //---------------------------------------------------------------------------------------

        private void NotifyClientListChanged(TaggingSessionService.rpcSessionClients rpcClients)
        {
            Logger?.LogVerbose($"TaggingSessionClient - A modification of the client list has been notified");

            List<ISessionClient> clients = new();
            foreach (var client in rpcClients.ClientList)
            {
                // Information is null-checked here because a notified client entry may lack it.
                SessionClient sessionClient = new(client.Id, client.Information?.Name, client.IsSubscribed);
                // Activity is copied only on notifications, not in GetSessionClientsAsync.
                sessionClient.Activity = DataConversion.FromGrpc(client.Activity);
                clients.Add(sessionClient);
            }
            SessionClientsChanged?.Invoke(this, clients);
        }

        /// <summary>
        /// Notification handler
        /// </summary>
        /// <param name="filter"> The new filter</param>
        private void NotifyEventFilterAdded(TaggingSessionService.rpcFilter filter)
        {
            // Filters are only logged; no event is raised for them.
            Logger?.LogVerbose($"TaggingSessionClient - A filter addition has been notified. Filter  is {filter}");
        }
    }
}
