using System;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// The back-end's answer to a document the device sent: the id it gave the document, the
    /// collections it is in and the time it recorded.
    /// </summary>
    public class DocUploadUpdateSynchData
    {
        public long DocumentId { get; set; }
        public long[] CollectionIds { get; set; }
        public DateTime ModifiedUTC { get; set; }
    }
}
