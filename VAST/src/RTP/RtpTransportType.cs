namespace VAST.RTP
{
    /// <summary>
    /// How RTP and RTCP travel: UDP (unicast or multicast), a TCP connection of their own, or
    /// interleaved in the RTSP control connection. Unknown (not set) leaves a client to try UDP
    /// first; Any, also named Automatic, forces none.
    /// </summary>
    public enum RtpTransportType
    {
        Unknown = 0,
        Udp,
        UdpMulticast,
        Tcp,
        TcpInterleaved,
        Any,
        Automatic = Any
    }
}
