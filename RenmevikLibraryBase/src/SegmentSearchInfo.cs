using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A segment found by a search, with the match that holds it.
    /// </summary>
    [DataContract]
    public class SegmentSearchInfo
    {
        [DataMember]
        public SegmentBasic SegmentBasic { get; set; }
        [DataMember]
        public MatchBasic MatchBasic { get; set; }
    }
}
