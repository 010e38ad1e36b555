using System.Collections.Generic;

namespace Renmevik.Library
{
    /// <summary>
    /// What a synchronization found about the links between collections and documents: for each
    /// local document id, the collections it must be added to (LocalToCreate, by remote
    /// collection id) and removed from (LocalToDelete, by local collection id).
    /// </summary>
    public class CollDocLinkSynchInfoSet
    {
        public Dictionary<int, List<long>> LocalToCreate { get; } = new Dictionary<int, List<long>>();
        public Dictionary<int, List<long>> LocalToDelete { get; } = new Dictionary<int, List<long>>();
    }
}
