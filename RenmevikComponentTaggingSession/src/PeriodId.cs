namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Identifies a period within its game
    /// </summary>
    public class PeriodId : IPeriodId
    {
        /// <summary> The identifier of the period </summary>
        public string Id { get; set; }

        /// <summary> The identifier of the game the period belongs to </summary>
        public string ParentGameId { get; set; }

        public override string ToString()
        {
            return $"{ParentGameId}/{Id}";
        }
    }
}
