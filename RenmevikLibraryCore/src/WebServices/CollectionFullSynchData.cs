using System;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// A collection of the back-end as a device copies it into its local library.
    /// </summary>
    public class CollectionFullSynchData
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime ModifiedUTC { get; set; }
    }
}
