using System.Collections.Generic;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The audio comments of one segment, in recording order.
    /// </summary>
    public class AudioCommentList : List<AudioComment>
    {
    }
}
