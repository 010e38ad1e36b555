using System;
using System.Collections.Generic;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// What the back-end holds of one kind of item of a channel (collections or documents) at a
    /// moment of its clock: each item with its last change, and the items deleted since they were
    /// created. A synchronization compares it with the local library.
    /// </summary>
    public class SynchSnapshot
    {
        /// <summary>0: documents, 1: collections.</summary>
        public int ItemType { get; set; }

        /// <summary>The back-end's time of the snapshot.</summary>
        public DateTimeOffset SynchUTCTSRemote { get; set; }

        public List<SynchItemInfo> Items { get; set; } = new List<SynchItemInfo>();
    }
}
