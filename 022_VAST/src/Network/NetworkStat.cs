using System;

namespace VAST.Network
{
    /// <summary>
    /// Traffic counters of a network endpoint.
    /// </summary>
    public class NetworkStat
    {
        public long BytesSent { get; set; }

        public long BytesReceived { get; set; }

        public long PacketsSent { get; set; }

        public long PacketsReceived { get; set; }
    }
}
