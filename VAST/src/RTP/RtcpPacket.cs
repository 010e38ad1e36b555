using System;

namespace VAST.RTP
{
    /// <summary>
    /// One packet of a compound RTCP packet, with its type and sender SSRC.
    /// </summary>
    internal class RtcpPacket : IDisposable
    {
        public RtcpPacketType PacketType { get; set; }

        public uint Ssrc { get; set; }

        public virtual void Dispose()
        {
        }
    }
}
