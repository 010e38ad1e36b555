namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has started a period (time in local clock units)
    /// </summary>
    public delegate void PeriodInitiatedHandler(ITaggingSessionClient sender, IPeriodId periodId, long time);
}
