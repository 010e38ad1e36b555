using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// What the server adds to a channel summary.
    /// </summary>
    [DataContract]
    public class ChannelExtended
    {
    }
}
