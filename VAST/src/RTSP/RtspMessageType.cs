namespace VAST.RTSP
{
    /// <summary>
    /// Kinds of RTSP messages: a response, a request by method, or an interleaved RTP/RTCP block.
    /// </summary>
    internal enum RtspMessageType
    {
        Undetermined = 0,
        Response,
        RequestOptions,
        RequestDescribe,
        RequestSetup,
        RequestPlay,
        RequestPause,
        RequestTeardown,
        RequestAnnounce,
        RequestRecord,
        RequestRedirect,
        RequestGetParameter,
        RequestSetParameter,
        InterleavedRtp
    }
}
