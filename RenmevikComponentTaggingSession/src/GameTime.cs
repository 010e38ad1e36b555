using System.Collections.Generic;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A game time (the game clock) with the points of its transitions
    /// </summary>
    public class GameTime : IGameTime
    {
        /// <summary> The identifier of the game time </summary>
        public string Id { get; set; }

        /// <summary> How it runs </summary>
        public GameTimeType Type { get; set; }

        /// <summary> The number of game time units per second </summary>
        public long Frequency { get; set; }

        /// <summary> Its state </summary>
        public GameTimeState State { get; set; }

        /// <summary> The points of its start, pauses, resumes and stop, in order </summary>
        public IList<GameTimePoint> GameTimePoints { get; } = new List<GameTimePoint>();
    }
}
