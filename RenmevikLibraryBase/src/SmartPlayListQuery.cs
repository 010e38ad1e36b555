using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// What a smart playlist searches: the content it searches in (Context) and the search.
    /// </summary>
    [DataContract]
    public class SmartPlayListQuery
    {
        [DataMember]
        public DCPReference Context { get; set; }
        [DataMember]
        public SearchContext SearchContext { get; set; }
    }
}
