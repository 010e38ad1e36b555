namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A point of a game time: the game time value shown at a time (in local clock units)
    /// </summary>
    public class GameTimePoint
    {
        public GameTimePoint(long time, long gameTime)
        {
            Time = time;
            GameTime = gameTime;
        }

        /// <summary> The time of the point </summary>
        public long Time { get; }

        /// <summary> The game time value at that time, in game time units </summary>
        public long GameTime { get; }
    }
}
