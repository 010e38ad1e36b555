namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A period of a game (times in local clock units, -1 for a period still running)
    /// </summary>
    public interface IPeriod
    {
        /// <summary> The identifier of the period </summary>
        IPeriodId Id { get; }

        /// <summary> The start time </summary>
        long CueIn { get; }

        /// <summary> The end time, -1 while running </summary>
        long CueOut { get; }

        /// <summary> The annotations </summary>
        IMetadata Metadata { get; }
    }
}
