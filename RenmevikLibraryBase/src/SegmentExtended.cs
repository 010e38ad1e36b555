using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A segment summary with its keywords and signature.
    /// </summary>
    [DataContract]
    public class SegmentExtended
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public KeywordList KeywordList { get; set; }
        [DataMember]
        public AuthorSignature Signature { get; set; }
    }
}
