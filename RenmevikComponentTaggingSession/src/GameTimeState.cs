namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// The state of a game time (same order as rpcGameTimeState)
    /// </summary>
    public enum GameTimeState
    {
        /// <summary> Started and running </summary>
        Started,
        /// <summary> Paused </summary>
        Paused,
        /// <summary> Resumed after a pause, running </summary>
        Resumed,
        /// <summary> Stopped for good </summary>
        Stopped
    }
}
