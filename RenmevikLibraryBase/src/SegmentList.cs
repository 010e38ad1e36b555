using System.Collections.Generic;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The segments of one scene.
    /// </summary>
    public class SegmentList : List<Segment>
    {
    }
}
