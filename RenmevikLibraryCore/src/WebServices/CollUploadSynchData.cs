using System;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// A local collection as it is sent to the back-end, to create or update its copy there.
    /// </summary>
    public class CollUploadSynchData
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
