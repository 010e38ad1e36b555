using System.Net;

namespace VAST.Transport
{
    /// <summary>
    /// Settings changed on an open connection by SocketTransport.Update; a null or zero value
    /// leaves the setting as it is.
    /// </summary>
    public class ConnectionParameters
    {
        /// <summary>
        /// Where a UDP socket sends to.
        /// </summary>
        public IPEndPoint RemoteEndPoint { get; set; }

        /// <summary>
        /// Bytes the send queue may hold before Send fails.
        /// </summary>
        public int MaxSendQueueSize { get; set; }
    }
}
