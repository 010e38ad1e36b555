using System.Collections.Generic;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Annotations of a game or a period: named values
    /// </summary>
    public class Metadata : Dictionary<string, string>, IMetadata
    {
    }
}
