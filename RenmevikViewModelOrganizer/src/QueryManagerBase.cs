/*
 * Holds the search state of a list and turns its changes into a refresh. Each instance starts with
 * a SearchContext using the default match sorting and Title as filter source. One of two owners is
 * given: an organizer, whose browsing view model's lister gets refreshed, or a lister, refreshed
 * directly. Search and Sort trigger a query only when the string filter or the sorting actually
 * changes.
 */
using System;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    public class QueryManagerBase : BindableObject, IQueryManager
    {
        #region Fields
        /// <summary>
        /// Exactly one of these two is set, by whichever constructor ran; DoPerformQuery tests the
        /// lister first.
        /// </summary>
        private IOrganizerViewModelBase m_organizerViewModel;
        private IPresenterItemListerViewModel m_presenterItemListerViewModel;
        private SearchContext m_searchContext;
        private FilterContext m_filterContext;
        private NavigationContext m_navigationContext;
        private string m_stringToSearch;
        private IFilter.FilterSourceFlags m_filterSource;
        private bool m_hasFilter;
        #endregion

        #region Constructors
        public QueryManagerBase(IOrganizerViewModelBase organizerViewModel)
        {
            m_organizerViewModel = Guard.ArgumentNull("organizerViewModel", organizerViewModel);
            m_searchContext = new SearchContext(new SortingContextFactory().DefaultMatchSorting);

            m_filterSource = IFilter.FilterSourceFlags.Title;
        }

        public QueryManagerBase(IPresenterItemListerViewModel presenterItemListerViewModel)
        {
            m_presenterItemListerViewModel = Guard.ArgumentNull("presenterItemListerViewModel", presenterItemListerViewModel);
            m_searchContext = new SearchContext(new SortingContextFactory().DefaultMatchSorting);

            m_filterSource = IFilter.FilterSourceFlags.Title;
        }

        #endregion

        #region Properties

        public virtual SearchContext SearchContext
        {
            get
            {
                return m_searchContext;
            }
            private set
            {
                m_searchContext = value;
                RaisePropertyChanged("SearchContext");
            }
        }

        public virtual FilterContext FilterContext
        {
            get
            {
                return m_filterContext;
            }
            private set
            {
                m_filterContext = value;
                RaisePropertyChanged("FilterContext");
            }
        }

        public virtual NavigationContext NavigationContext
        {
            get
            {
                return m_navigationContext;
            }
            private set
            {
                m_navigationContext = value;
                RaisePropertyChanged("NavigationContext");
            }
        }

        public virtual bool HasFilter
        {
            get
            {
                return m_hasFilter;
            }
            private set
            {
                m_hasFilter = value;
                RaisePropertyChanged("HasFilter");
            }
        }

        /// <summary>
        /// Clear every filters like String, Date...
        /// </summary>
        public virtual void ClearAllFilter()
        {
            m_stringToSearch = string.Empty;
            RaisePropertyChanged("StringToSearch");

            // Clearing goes through Search with an empty string: HasFilter becomes false, and a
            // query runs unless the current string filter already held an empty request.
            Search(m_stringToSearch);
        }

        public virtual bool CanClearAllFilter()
        {
            // CanClearAllFilter and CanSearch always allow the action.
            return true;
        }

        public virtual void Search(string stringToSearch)
        {
            m_stringToSearch = stringToSearch;
            RaisePropertyChanged("StringToSearch");

            //replace new stringfilter
            bool needQuery = false;
            // There are two cases. If the context has a string filter for the current source, it
            // is updated only when the request differs; for example, with "abc" stored,
            // Search("abc") runs no query while Search("abd") does. Otherwise a new StringFilter
            // for that source is passed to ReplaceAllFilter and a query always runs.
            if (SearchContext.FilterContext.HasStringFilterSource(m_filterSource))
            {
                if (stringToSearch != SearchContext.FilterContext.GetStringFilter(m_filterSource).StringRequest)
                {
                    SearchContext.FilterContext.GetStringFilter(m_filterSource).StringRequest = stringToSearch;
                    needQuery = true;
                }
            }
            else
            {
                SearchContext.FilterContext.ReplaceAllFilter(new StringFilter(stringToSearch, m_filterSource));
                needQuery = true;
            }

            // HasFilter follows the string alone, so null and "" both count as no filter.
            HasFilter = !string.IsNullOrEmpty(stringToSearch);

            if (needQuery)
                DoPerformQuery();
        }

        /// <summary>
        /// set the sourceflag we want to state
        /// </summary>
        public virtual IFilter.FilterSourceFlags FilterSource
        {
            set
            {
                // Changing the source runs no query; the next Search looks up the string filter
                // for the new source and, if there is none, takes the ReplaceAllFilter branch.
                m_filterSource = value;
                RaisePropertyChanged("FilterSource");
            }
            get
            {
                return m_filterSource;
            }
        }

        public virtual bool CanSearch(string stringToSearch)
        {
            return true;
        }

        /// <summary>
        /// Search a specific string in the selected presenterItem
        /// </summary>
        /// <param name="stringToSearch">the requested string</param>
        public virtual void SearchInSegment(string stringToSearch)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// return true if we can make a search in the selected Presenter item
        /// </summary>
        /// <param name="stringToSearch">the requested stirng</param>
        /// <returns></returns>
        public virtual bool CanSearchInSegment(string stringToSearch)
        {
            // Segment search is not supported here: SearchInSegment throws and this returns false.
            return false;
        }

        /// <summary>
        /// perform a search
        /// </summary>
        public virtual string StringToSearch
        {
            get
            {
                return m_stringToSearch;
            }
            set
            {
                m_stringToSearch = value;
                // Search already stores the value, raises StringToSearch and may query; the setter
                // raises the notification once more afterwards.
                Search(m_stringToSearch);

                RaisePropertyChanged("StringToSearch");
            }
        }

        public virtual void Sort(SortingContext sortingContext)
        {
            // CanSort is false for a sorting context equal to the current one, so applying the
            // same sorting again runs no query.
            if (CanSort(sortingContext))
            {
                SearchContext.UpdateSortingContext(sortingContext);
                DoPerformQuery();
            }
        }

        public virtual bool CanSort(SortingContext sortingContext)
        {
            return !SearchContext.SortingContext.Equals(sortingContext);
        }

        #endregion

        #region Private

        /// <summary>
        /// Search using the SearchContext
        /// </summary>
        private void DoPerformQuery()
        {
            // With an organizer as owner, nothing is refreshed while its browsing view model or
            // that view model's lister is still null, for example before
            // LocalOrganizerViewModel.Init has created the browsing view model.
            if (m_presenterItemListerViewModel == null)
            {
                if (m_organizerViewModel.BrowsingViewModel != null
                    && m_organizerViewModel.BrowsingViewModel.PresenterItemListerViewModel != null)

                    m_organizerViewModel.BrowsingViewModel.PresenterItemListerViewModel.Refresh();
            }
            else
            {
                m_presenterItemListerViewModel.Refresh();
            }
        }

        #endregion

    }
}
