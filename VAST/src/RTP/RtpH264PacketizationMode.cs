namespace VAST.RTP
{
    /// <summary>
    /// The packetization-mode parameter of RFC 6184.
    /// </summary>
    internal enum RtpH264PacketizationMode
    {
        SingleNalUnit = 0,
        NonInterleaved = 1,
        Interleaved = 2
    }
}
