using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One item of a static playlist: the content it plays, the part of it (CueIn/CueOut, -1 for all) and its rights (bit 1: may play).
    /// </summary>
    [DataContract]
    public class StaticPlaylistItemBasic
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public DCPReference Reference { get; set; }
        [DataMember]
        public long CueIn { get; set; } = -1;
        [DataMember]
        public long CueOut { get; set; } = -1;
        [DataMember]
        public int Rights { get; set; }

        /// <summary>
        /// Bit 1 of Rights is the play right.
        /// </summary>
        public bool CanPlay
        {
            get { return (Rights & 1) != 0; }
        }
    }
}
