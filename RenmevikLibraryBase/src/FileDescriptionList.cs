using System.Collections.Generic;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The files attached to a document.
    /// </summary>
    public class FileDescriptionList : List<FileDescriptionItem>
    {
    }
}
