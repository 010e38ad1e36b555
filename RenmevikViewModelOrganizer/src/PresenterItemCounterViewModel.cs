/*
 * Keeps a list of counts keyed by navigation path and a documents-or-segments flag, plus the path
 * whose count is on show. Update stores a count and shows it, Store only records it, Load shows a
 * stored count or -1, and Hide resets the shown counts once the given path is no longer the
 * current one. Paths are deep-cloned when kept, so later changes to a caller's path leave stored
 * keys and the current path as they were. Each change to a shown count raises a notice only when
 * the value really changes.
 */
using System;
using System.Collections.Generic;

using Renmevik.Library.Base;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// The item counts the organizer shows: the count of the current navigation path, the count
    /// the current filter leaves, and the counts already known for other paths (each path counts
    /// apart for documents and for segments). A count is -1 while unknown.
    /// </summary>
    public class PresenterItemCounterViewModel : ViewModelBase, IPresenterItemCounterViewModel
    {
        #region Fields

        /// <summary>
        /// Marks a count as not yet known.
        /// </summary>
        public const long UNKNOWN_COUNT = -1;

        /// <summary>
        /// Holds at most one entry per path and flag pair, found by a linear search.
        /// </summary>
        private readonly List<StoredCount> m_storedCounts = new List<StoredCount>();
        /// <summary>
        /// Null means no path is current; set by SetCurrent and cleared by
        /// HideNavigationPathPresenterItemCountIfDoesNotMatch.
        /// </summary>
        private NavigationPath m_currentNavigationPath;
        private bool m_currentDocumentIsTarget;
        private long m_navigationPathPresenterItemCount = UNKNOWN_COUNT;
        private long m_filterContextPresenterItemCount = UNKNOWN_COUNT;

        #endregion

        #region IPresenterItemCounterViewModel

        public long NavigationPathPresenterItemCount
        {
            get { return m_navigationPathPresenterItemCount; }
            private set
            {
                // Raises the notice only on a real change.
                if (m_navigationPathPresenterItemCount != value)
                {
                    m_navigationPathPresenterItemCount = value;
                    RaisePropertyChanged("NavigationPathPresenterItemCount");
                }
            }
        }

        public long FilterContextPresenterItemCount
        {
            get { return m_filterContextPresenterItemCount; }
            private set
            {
                if (m_filterContextPresenterItemCount != value)
                {
                    m_filterContextPresenterItemCount = value;
                    RaisePropertyChanged("FilterContextPresenterItemCount");
                }
            }
        }

        public void UpdateNavigationPathPresenterItemCount(NavigationPath navigationPath, long count, bool documentIsTarget)
        {
            // Stored first, so a later Load for this path and flag shows the same number.
            StoreNavigationPathPresenterItemCount(navigationPath, count, documentIsTarget);
            SetCurrent(navigationPath, documentIsTarget);
            NavigationPathPresenterItemCount = count;
        }

        public void StoreNavigationPathPresenterItemCount(NavigationPath navigationPath, long count, bool documentIsTarget)
        {
            StoredCount stored = Find(navigationPath, documentIsTarget);
            if (stored == null)
            {
                // Deep-cloned so later changes to the caller's path cannot alter the stored key.
                m_storedCounts.Add(new StoredCount(navigationPath.DeepClone(), documentIsTarget, count));
            }
            else
            {
                // An existing entry is overwritten, so no pair is ever stored twice.
                stored.Count = count;
            }
        }

        public bool HasNavigationPathPresenterItemCount(NavigationPath navigationPath, bool documentIsTarget)
        {
            // A stored count of -1 still counts as present.
            return Find(navigationPath, documentIsTarget) != null;
        }

        public void LoadNavigationPathPresenterItemCount(NavigationPath navigationPath, bool documentIsTarget)
        {
            StoredCount stored = Find(navigationPath, documentIsTarget);
            SetCurrent(navigationPath, documentIsTarget);
            // A path with no stored count still becomes current, but shows -1.
            NavigationPathPresenterItemCount = stored == null ? UNKNOWN_COUNT : stored.Count;
        }

        /// <summary>
        /// Without a filter, the filtered count is the count of the path itself, so it is kept
        /// for the path too.
        /// </summary>
        public void UpdateFilterContextPresenterItemCount(NavigationPath navigationPath, FilterContext filterContext, long count, bool documentIsTarget)
        {
            // For example, a count of 42 with no filter is stored and shown as the path count, and
            // the filtered count also becomes 42.
            if (filterContext == null || !filterContext.HasFilter)
            {
                UpdateNavigationPathPresenterItemCount(navigationPath, count, documentIsTarget);
            }
            // The filtered count is set in both cases.
            FilterContextPresenterItemCount = count;
        }

        public void HideNavigationPathPresenterItemCountIfDoesNotMatch(NavigationPath navigationPath, bool documentIsTarget)
        {
            // For example, with the documents count of path A on show, a call for the segments of
            // A does not match, and both shown counts become -1.
            if (!IsCurrent(navigationPath, documentIsTarget))
            {
                // With no current path, any later call to this method also resets the counts.
                m_currentNavigationPath = null;
                NavigationPathPresenterItemCount = UNKNOWN_COUNT;
                FilterContextPresenterItemCount = UNKNOWN_COUNT;
            }
        }

        #endregion

        #region Private

        private bool IsCurrent(NavigationPath navigationPath, bool documentIsTarget)
        {
            // A null current path never matches, and the flag is compared before the path's
            // Equals.
            return m_currentNavigationPath != null && m_currentDocumentIsTarget == documentIsTarget && m_currentNavigationPath.Equals(navigationPath);
        }

        private void SetCurrent(NavigationPath navigationPath, bool documentIsTarget)
        {
            // Deep-cloned for the same reason as the stored keys.
            m_currentNavigationPath = navigationPath.DeepClone();
            m_currentDocumentIsTarget = documentIsTarget;
        }

        private StoredCount Find(NavigationPath navigationPath, bool documentIsTarget)
        {
            // Returns the first entry with the same flag and an equal path, or null.
            return m_storedCounts.Find(stored => stored.DocumentIsTarget == documentIsTarget && stored.NavigationPath.Equals(navigationPath));
        }

        private sealed class StoredCount
        {
            public StoredCount(NavigationPath navigationPath, bool documentIsTarget, long count)
            {
                NavigationPath = navigationPath;
                DocumentIsTarget = documentIsTarget;
                Count = count;
            }

            public NavigationPath NavigationPath { get; private set; }
            public bool DocumentIsTarget { get; private set; }
            public long Count { get; set; }
        }

        #endregion
    }
}
