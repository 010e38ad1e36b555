using Renmevik.Library.Base;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Interface for a ViewModel displaying the filters and search ViewModel
    /// </summary>
    public interface IFilterStatsAndSearchViewModel : IFilterStatsViewModel, IExpandableSearchViewModel
    {
        #region Methods

        /// <summary>
        /// Add the filter on the given keywords and search string and set the filter mask
        /// </summary>
        /// <param name="keywords">Keywords</param>
        /// <param name="stringToSearch">String to search</param>
        /// <param name="filterMask">Filter mask</param>
        void SetFiltersAndSearchStringAndFilterMask(KeywordList keywords, string stringToSearch, FilterMask filterMask);

        /// <summary>
        /// Clear the filters, the search string and the filter mask
        /// </summary>
        void ClearFiltersAndSearchStringAndFilterMask();
        #endregion
    }
}
