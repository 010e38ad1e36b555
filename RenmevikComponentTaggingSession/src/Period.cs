namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A period of a game (times in local clock units, -1 for a period still running)
    /// </summary>
    public class Period : IPeriod
    {
        /// <summary> The identifier of the period </summary>
        public IPeriodId Id { get; set; }

        /// <summary> The start time </summary>
        public long CueIn { get; set; }

        /// <summary> The end time, -1 while running </summary>
        public long CueOut { get; set; }

        /// <summary> The annotations </summary>
        public IMetadata Metadata { get; set; }
    }
}
