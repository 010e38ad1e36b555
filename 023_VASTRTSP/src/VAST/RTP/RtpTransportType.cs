namespace VAST.RTP
{
    /// <summary>
    /// How RTP and RTCP travel: UDP (unicast or multicast), a TCP connection of their own, or
    /// interleaved in the RTSP control connection. Any and Automatic leave the choice to the
    /// session.
    /// </summary>
    public enum RtpTransportType
    {
        Unknown = -1,
        Any = 0,
        Automatic,
        Udp,
        UdpMulticast,
        Tcp,
        TcpInterleaved
    }
}
