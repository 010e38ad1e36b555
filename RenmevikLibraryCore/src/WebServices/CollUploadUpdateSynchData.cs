using System;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// The back-end's answer to a collection it created from the device: the id it gave the
    /// collection and the time it recorded.
    /// </summary>
    public class CollUploadUpdateSynchData
    {
        public long CollectionId { get; set; }
        public DateTime ModifiedUTC { get; set; }
    }
}
