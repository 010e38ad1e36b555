namespace VAST.RTP
{
    /// <summary>
    /// RTCP packet types (RFC 3550, section 12.1).
    /// </summary>
    internal enum RtcpPacketType
    {
        RtcpPacketTypeSR = 200,
        RtcpPacketTypeRR = 201,
        RtcpPacketTypeSDES = 202,
        RtcpPacketTypeBYE = 203,
        RtcpPacketTypeAPP = 204
    }
}
