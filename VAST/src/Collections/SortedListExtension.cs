/*
 * Binary searches over the keys of a SortedList, ordered by Comparer<T>.Default. One finds the
 * last key at or below a value, and the other finds the first key above it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace VAST.Collections {
    public static class SortedListExtension {
        /// <summary>
        /// Returns the index of the largest key not above key, or -1 when every key is larger; keys
        /// [10, 20, 30] with 25 give 1, and with 5 give -1.
        /// </summary>
        public static int FindFirstIndexLessThanOrEqualTo<T, U>(this SortedList<T, U> sortedList, T key) {
            return BinarySearch(sortedList.Keys, key, true);
        }

        /// <summary>
        /// Returns the index of the first key above key, or Count when there is none; keys [10, 20,
        /// 30] with 20 give 2, and with 30 give 3.
        /// </summary>
        public static int FindFirstIndexGreaterThan<T, U>(this SortedList<T, U> sortedList, T key) {
            return BinarySearch(sortedList.Keys, key, false);
        }

        private static int BinarySearch<T>(IList<T> list, T value, bool lessOrEqual) {
            if (list == null)
                throw new ArgumentNullException("list");
            // An empty list gives -1 for "no key at or below" and 0 for "first key above is at the
            // start".
            if (list.Count == 0) {
                if (lessOrEqual)
                    return -1;
                else
                    return 0;
            }

            var comparer = Comparer<T>.Default;
            int lower = 0;
            int upper = list.Count - 1;

            // Leaves lower at the first element not below value (above value when not lessOrEqual),
            // or at the last element if there is none.
            while (lower < upper) {
                int middle = (upper + lower) / 2;
                int comparisonResult = comparer.Compare(list[middle], value);
                // In the upper search an equal key counts as smaller, so the search moves past it.
                if (comparisonResult < 0 || (!lessOrEqual && comparisonResult == 0))
                    lower = middle + 1;
                else
                    upper = middle;
            }

            int index = 0;

            if (lessOrEqual) {
                if (lower > list.Count - 1)
                    lower = list.Count - 1;
                if (comparer.Compare(list[lower], value) > 0)
                    index = lower - 1;
                else
                    index = lower;
            }
            else {
                if (upper < 0)
                    upper = 0;
                if (comparer.Compare(list[upper], value) <= 0)
                    index = upper + 1;
                else
                    index = upper;
            }

            return index;
        }

    }

}
