namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Identifies a period within its game
    /// </summary>
    public interface IPeriodId
    {
        /// <summary> The identifier of the period </summary>
        string Id { get; }

        /// <summary> The identifier of the game the period belongs to </summary>
        string ParentGameId { get; }
    }
}
