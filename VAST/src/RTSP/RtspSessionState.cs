namespace VAST.RTSP
{
    /// <summary>
    /// States of an RTSP session, in the order a session runs through them; the session compares
    /// them by order (Expired and Error are final).
    /// </summary>
    public enum RtspSessionState
    {
        Uninitialized = 0,
        Connecting,
        RequestDescribe,
        Describing,
        Describe,
        RequestingPause,
        Paused,
        RequestingPlayback,
        Playing,
        RequestTeardown,
        RequestingTeardown,
        Closing,
        Expired,
        Error
    }
}
