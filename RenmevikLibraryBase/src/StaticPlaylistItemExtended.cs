using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The details of a static playlist item that are fetched on demand: its description.
    /// </summary>
    [DataContract]
    public class StaticPlaylistItemExtended
    {
        [DataMember]
        public string Description { get; set; }
    }
}
