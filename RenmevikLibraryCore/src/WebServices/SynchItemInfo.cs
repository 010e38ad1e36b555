using System;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// One item of a SynchSnapshot: its back-end id, the time of its last change, whether it was
    /// deleted, and for a document the collections it belongs to.
    /// </summary>
    public class SynchItemInfo
    {
        public long RemoteDBId { get; set; }
        public DateTime ModifiedUTC { get; set; }
        public bool IsDeleted { get; set; }
        public long[] CollectionIds { get; set; }
    }
}
