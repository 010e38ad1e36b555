namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has corrected the running game time
    /// </summary>
    public delegate void GameTimeCorrectedHandler(ITaggingSessionClient sender, string gameTimeId, GameTimePoint correctedTimePoint);
}
