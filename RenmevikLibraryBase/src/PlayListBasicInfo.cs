using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Summary of a playlist: a smart one (a saved search) or a static list of items.
    /// </summary>
    [DataContract]
    public class PlayListBasicInfo
    {
        public enum KindEnum
        {
            smart = 0,
            staticList = 1
        }

        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public KindEnum Kind { get; set; }
        [DataMember]
        public DateTime ModifiedDate { get; set; }
        /// <summary>The number of items of a static playlist.</summary>
        [DataMember]
        public long ItemCount { get; set; }
    }
}
