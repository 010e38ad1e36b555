using System.Collections.Generic;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A game time (the game clock) with the points of its transitions
    /// </summary>
    public interface IGameTime
    {
        /// <summary> The identifier of the game time </summary>
        string Id { get; }

        /// <summary> How it runs </summary>
        GameTimeType Type { get; }

        /// <summary> The number of game time units per second </summary>
        long Frequency { get; }

        /// <summary> Its state </summary>
        GameTimeState State { get; }

        /// <summary> The points of its start, pauses, resumes and stop, in order </summary>
        IList<GameTimePoint> GameTimePoints { get; }
    }
}
