namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has started, paused, resumed or stopped a game time
    /// </summary>
    public delegate void GameTimeTransitionedHandler(ITaggingSessionClient sender, string gameTimeId, GameTimeState state, GameTimePoint timePoint);
}
