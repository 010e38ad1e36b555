/*
 * Orders keys by CompareTo but never returns 0, treating an equal key as greater, so a sorted
 * collection using it never sees two keys as equal.
 */
using System;
using System.Collections.Generic;

namespace VAST.Collections {
    public class DuplicateKeyComparer<TKey> : IComparer<TKey> where TKey : IComparable {
        #region IComparer<TKey> Members
        public int Compare(TKey x, TKey y) {
            int result = x.CompareTo(y);

            if (result == 0)
                return 1;   // Handle equality as being greater
            else
                return result;
        }
        #endregion
    }
}
