using System;
using System.Collections.Generic;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// Keeps the pages of a remote content list that were already received, item by item at their
    /// list index, with the list's total count once known. Ranges are inclusive: endIndex is the
    /// index of the last item wanted, and may lie past the end of the list (int.MaxValue asks for
    /// all of it). Callers lock around it.
    /// </summary>
    public class RemoteContentListPageCache<T>
    {
        Dictionary<long, T> m_items = new Dictionary<long, T>();
        long? m_itemCount;

        /// <summary>
        /// True once the total count of the list is known.
        /// </summary>
        public bool HasCachedItemCount
        {
            get { return m_itemCount.HasValue; }
        }

        /// <summary>
        /// The total count of the list, or null while unknown.
        /// </summary>
        public long? CachedItemCount
        {
            get { return m_itemCount; }
        }

        /// <summary>
        /// True when every item of the range is cached. Without a known count no range is whole,
        /// since the list's end is unknown; with it, the range ends at the list's last item.
        /// </summary>
        public bool HasCachedItemList(long startIndex, long endIndex)
        {
            if (!m_itemCount.HasValue)
                return false;

            long lastIndex = System.Math.Min(endIndex, m_itemCount.Value - 1);
            for (long index = startIndex; index <= lastIndex; index++)
            {
                if (!m_items.ContainsKey(index))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The cached items of the range, in list order (call HasCachedItemList first).
        /// </summary>
        public T[] GetCachedItemList(long startIndex, long endIndex)
        {
            if (m_itemCount.HasValue)
                endIndex = System.Math.Min(endIndex, m_itemCount.Value - 1);

            var items = new List<T>();
            for (long index = startIndex; index <= endIndex; index++)
            {
                T item;
                if (!m_items.TryGetValue(index, out item))
                    break;
                items.Add(item);
            }
            return items.ToArray();
        }

        /// <summary>
        /// Stores a received page at the index it was asked from.
        /// </summary>
        public void UpdateWithNewItemList(T[] itemList, long startIndex)
        {
            if (itemList == null)
                return;

            for (int ii = 0; ii < itemList.Length; ii++)
            {
                m_items[startIndex + ii] = itemList[ii];
            }
        }

        /// <summary>
        /// Records the list's total count. A count that differs from the known one means the list
        /// changed on the server: the cached pages no longer line up with it and are dropped.
        /// </summary>
        public void UpdateWithNewItemCount(long itemCount)
        {
            if (m_itemCount.HasValue && m_itemCount.Value != itemCount)
            {
                m_items.Clear();
            }
            m_itemCount = itemCount;
        }

        /// <summary>
        /// Forgets the pages and the count.
        /// </summary>
        public void Clear()
        {
            m_items.Clear();
            m_itemCount = null;
        }
    }
}
