using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A static playlist as the service lists it, from which a presenter item factory builds the
    /// playlist item.
    /// </summary>
    [DataContract]
    public class StaticPlaylistBasic
    {
    }
}
