namespace VAST.RTP
{
    /// <summary>
    /// A sender report: the sender's wall clock (64-bit NTP) paired with its RTP clock.
    /// </summary>
    internal class RtcpPacketSR : RtcpPacket
    {
        public ulong NtpTimestamp { get; set; }

        public long RtpTimestamp { get; set; }

        public long PacketCount { get; set; }

        public long OctetCount { get; set; }
    }
}
