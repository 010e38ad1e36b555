using System.Collections.Generic;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The written comments of a match.
    /// </summary>
    public class TextualAnnotationList : List<TextualAnnotation>
    {
    }
}
