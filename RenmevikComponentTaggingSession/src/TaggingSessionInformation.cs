namespace Renmevik.Component.TaggingSession
{
    /// <summary> Encapsulates information about a TaggingSession </summary>
    public class TaggingSessionInformation
    {
        /// <summary> The session identifier </summary>
        public string Id { get; set; }

        /// <summary> The title or name of the tagging session </summary>
        public string Title { get; set; }

        /// <summary> The description of the tagging session </summary> 
        public string Description { get; set; }
    }
}
