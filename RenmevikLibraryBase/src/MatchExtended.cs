using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// What the server adds to a match summary: its keywords and who signed it last.
    /// </summary>
    [DataContract]
    public class MatchExtended
    {
        [DataMember]
        public KeywordList KeywordList { get; set; }
        [DataMember]
        public AuthorSignature Signature { get; set; }
    }
}
