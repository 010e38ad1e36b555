using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Common base of the server's content summaries (MatchBasic, CollectionBasic, ChannelBasic)
    /// that a presenter item factory dispatches on.
    /// </summary>
    [DataContract]
    public class ContentBase
    {
    }
}
