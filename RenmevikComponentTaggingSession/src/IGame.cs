using System.Collections.Generic;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A game of the session with its periods (times in local clock units, -1 for a game still running)
    /// </summary>
    public interface IGame
    {
        /// <summary> The identifier of the game </summary>
        string Id { get; }

        /// <summary> The start time </summary>
        long CueIn { get; }

        /// <summary> The end time, -1 while running </summary>
        long CueOut { get; }

        /// <summary> The annotations </summary>
        IMetadata Metadata { get; }

        /// <summary> The periods, in order of start </summary>
        IList<IPeriod> Periods { get; }
    }
}
