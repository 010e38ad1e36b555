using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One group of a navigation level: the keyword that names it (GroupTopic), whether it
    /// counts documents or segments, how many it holds and the thumbnail that shows it.
    /// </summary>
    [DataContract]
    public class NavigationGroup
    {
        public enum SourceTypeEnum
        {
            Unknown = 0,
            Documents = 1,
            Segments = 2
        }

        public NavigationGroup()
        {
            GroupTopic = new Keyword();
        }

        [DataMember]
        public Keyword GroupTopic { get; set; }
        [DataMember]
        public SourceTypeEnum SourceType { get; set; }
        [DataMember]
        public int TotalItemCount { get; set; }
        [DataMember]
        public string Thumbnail { get; set; }
    }
}
