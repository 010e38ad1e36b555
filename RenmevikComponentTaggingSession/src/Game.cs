using System.Collections.Generic;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A game of the session with its periods (times in local clock units, -1 for a game still running)
    /// </summary>
    public class Game : IGame
    {
        /// <summary> The identifier of the game </summary>
        public string Id { get; set; }

        /// <summary> The start time </summary>
        public long CueIn { get; set; }

        /// <summary> The end time, -1 while running </summary>
        public long CueOut { get; set; }

        /// <summary> The annotations </summary>
        public IMetadata Metadata { get; set; }

        /// <summary> The periods, in order of start </summary>
        public IList<IPeriod> Periods { get; } = new List<IPeriod>();
    }
}
