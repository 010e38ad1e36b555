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
        /// <summary>The prefix to put before the document's relative media paths (none: they stay).</summary>
        public string MediaRemappingPrefix { get; set; }
        /// <summary>The time the back-end recorded (ModifiedUTC), as the remote presenter reads it.</summary>
        public DateTime ModifiedDateRemote { get { return ModifiedUTC; } }
    }
}
