using System.Collections.Generic;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A tagging event as the clients share it (times in local clock units)
    /// </summary>
    public class EventDescription
    {
        /// <summary> The event name </summary>
        public string Label { get; set; }

        /// <summary> The event description </summary>
        public string Description { get; set; }

        /// <summary> The colour tag name </summary>
        public string Color { get; set; }

        /// <summary> The start time </summary>
        public long CueIn { get; set; }

        /// <summary> The end time </summary>
        public long CueOut { get; set; }

        /// <summary> The keywords (each a list of strings), null when there are none </summary>
        public List<List<string>> Keywords { get; set; }

        public override string ToString()
        {
            return $"'{Label}' ({CueIn} --> {CueOut})";
        }
    }
}
