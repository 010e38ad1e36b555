using System;
using System.Net;
using VAST.Common;
using VAST.Network;

namespace VAST.Transport
{
    /// <summary>
    /// One connection (or UDP socket) of a SocketTransport, passed with each of its events.
    /// EndPoint names the connection in calls to the transport.
    /// </summary>
    public class TransportArgs : EventArgs
    {
        public IPEndPoint EndPoint { get; internal set; }

        public IPEndPoint LocalEndPoint { get; internal set; }

        /// <summary>
        /// The peer; for UDP the sender of the packet received.
        /// </summary>
        public IPEndPoint RemoteEndPoint { get; internal set; }

        /// <summary>
        /// The data received; the handler adds a reference to keep it.
        /// </summary>
        public PacketBuffer Packet { get; internal set; }

        public ExtendedSocketError SocketError { get; internal set; }

        /// <summary>
        /// The object that opened the connection.
        /// </summary>
        public object UserContext { get; set; }

        /// <summary>
        /// When set, receives this connection's data instead of the transport's Received event.
        /// </summary>
        public EventHandler<TransportArgs> ReceiveEventHandler { get; set; }
    }
}
