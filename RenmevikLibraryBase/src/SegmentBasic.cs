using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Summary of a segment of a scene of a document (CueIn to CueOut, reference time units).
    /// </summary>
    [DataContract]
    public class SegmentBasic
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public long DocumentId { get; set; }
        [DataMember]
        public long SceneId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public long CueIn { get; set; }
        [DataMember]
        public long CueOut { get; set; }
    }
}
