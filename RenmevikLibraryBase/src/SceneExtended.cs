using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A scene summary with what the server adds to it.
    /// </summary>
    [DataContract]
    public class SceneExtended
    {
    }
}
