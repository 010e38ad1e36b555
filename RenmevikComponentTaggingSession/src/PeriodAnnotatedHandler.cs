namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has annotated a period
    /// </summary>
    public delegate void PeriodAnnotatedHandler(ITaggingSessionClient sender, IPeriodId periodId, IMetadata metadata);
}
