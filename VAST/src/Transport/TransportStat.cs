namespace VAST.Transport
{
    /// <summary>
    /// The send queue and send speed of one connection.
    /// </summary>
    public class TransportStat
    {
        /// <summary>
        /// Packets waiting to be sent.
        /// </summary>
        public int SendQueueLength { get; set; }

        /// <summary>
        /// Bytes waiting to be sent.
        /// </summary>
        public long SendQueueSize { get; set; }

        /// <summary>
        /// Bytes per second since the connection opened, and over the last second.
        /// </summary>
        public double AverageSendSpeed { get; set; }

        public double LastSendSpeed { get; set; }
    }
}
