namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has ended a period (time in local clock units)
    /// </summary>
    public delegate void PeriodEndedHandler(ITaggingSessionClient sender, IPeriodId periodId, long time);
}
