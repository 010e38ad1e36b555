namespace VAST.RTSP
{
    /// <summary>
    /// What a Stat event reports about a user session.
    /// </summary>
    public enum StatReportType
    {
        SessionCreated,
        Bandwidth,
        SessionExpired
    }
}
