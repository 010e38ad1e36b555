using System;

namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// A request for limited access to one collection, given by a shared link's access id.
    /// </summary>
    public class LimitedAccessRequest
    {
        public Guid AccessId { get; set; }
        public long CollectionId { get; set; }
    }
}
