namespace VAST.RTSP
{
    /// <summary>
    /// The "unicast" or "multicast" parameter of a Transport header.
    /// </summary>
    internal enum RtspTransportCast
    {
        Unicast = 0,
        Multicast
    }
}
