using System.Collections.Generic;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// A local collection as the local store keeps it: its ids (here and on the server, 0 while
    /// not synchronized), its texts and the ids of its matches.
    /// </summary>
    public class LocalCollectionRecord
    {
        public long Id { get; set; }

        public long RemoteDBId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public List<long> MatchIds { get; set; } = new List<long>();
    }
}
