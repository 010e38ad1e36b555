namespace VAST.RTSP
{
    /// <summary>
    /// RTSP status codes (RFC 2326, section 7.1.1) that the session answers with by name.
    /// </summary>
    internal enum RtspStatusCode
    {
        NotModified = 304,
        BadRequest = 400,
        Forbidden = 403,
        MethodNotAllowed = 405,
        InvalidParameter = 451,
        InvalidRange = 457,
        AggregateOperationNotAllowed = 459,
        OnlyAggregateOperationAllowed = 460
    }
}
