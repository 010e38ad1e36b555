using System;
using System.Collections.Generic;
using System.Linq;

using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// Maps each match id to its collection ids in insertion order; the first one added is the main
    /// collection.
    /// </summary>
    public class MatchIdToCollectionIdList : Dictionary<long, List<long>>
    {
        /// <summary>
        /// adding collection-id corresponding to match-id.
        /// if collection-id already exists in list, return negative number of list count.
        /// </summary>
        public int Add(long matchId, long collectionId)
        {
            List<long> collectionIds;
            if (!TryGetValue(matchId, out collectionIds))
            {
                // case of empty
                collectionIds = new List<long>();
                collectionIds.Add(collectionId);
                // Calls the base dictionary Add, because that overload takes a list, not this
                // method.
                Add(matchId, collectionIds);
                // Return rule: a positive value is the list size after adding, and a negative
                // value means a duplicate was ignored. Example: adding a known id to a list of 2
                // returns -2.
                return 1;
            }
            else if (collectionIds.Contains(collectionId))
            {
                // already contains collection-id
                return -collectionIds.Count;
            }
            else
            {
                // additional case
                collectionIds.Add(collectionId);
                return collectionIds.Count;
            }
        }

        /// <summary>
        /// get main(first index) collection-id corresponding to match-id.
        /// </summary>
        public long GetMainCollectionId(long matchId)
        {
            List<long> collectionIds;
            // long.MinValue means no collection is known, for both a missing match and an empty
            // list.
            if (!TryGetValue(matchId, out collectionIds)) return long.MinValue;
            if (collectionIds.Count == 0) return long.MinValue;
            return collectionIds[0];
        }
    }
}
