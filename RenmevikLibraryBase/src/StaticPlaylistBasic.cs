using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Summary of a static playlist (a list of items chosen one by one).
    /// </summary>
    [DataContract]
    public class StaticPlaylistBasic
    {
    }
}
