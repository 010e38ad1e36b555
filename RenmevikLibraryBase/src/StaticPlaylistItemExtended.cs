using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// What the server adds to a static playlist item: its description.
    /// </summary>
    [DataContract]
    public class StaticPlaylistItemExtended
    {
        [DataMember]
        public string Description { get; set; }
    }
}
