using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A written comment on a match.
    /// </summary>
    [DataContract]
    public class TextualAnnotation
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public AuthorSignature Signature { get; set; }
    }
}
