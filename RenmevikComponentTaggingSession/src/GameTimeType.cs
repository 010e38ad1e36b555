namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// How a game time runs (same order as rpcGameTimeType)
    /// </summary>
    public enum GameTimeType
    {
        /// <summary> The game time increases </summary>
        CountUp,
        /// <summary> The game time decreases </summary>
        CountDown
    }
}
