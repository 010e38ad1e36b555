/*
 * Checks that the sorting view model offers exactly the factory's default sort orders, in the same
 * order. Choosing one must set it on the query manager's search context. The chosen order is then
 * no longer offered.
 */
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Organizer
{
    public class SortingViewModelTests
    {
        /// <summary>
        /// An organizer not yet initialised: its query manager sorts, with no lister to refresh.
        /// </summary>
        private sealed class BareOrganizer : OrganizerViewModelBase
        {
        }

        [Fact]
        public void EachDefaultSortOrderIsOfferedAndSortsTheQuery()
        {
            var queryManager = new QueryManagerBase(new BareOrganizer());
            var sortingViewModel = new SortingViewModel(queryManager);

            SortingIndex[] indexes = sortingViewModel.SortingIndexList.ToArray();
            SortingContext[] defaults = new SortingContextFactory().DefaultSortingList;
            Assert.Equal(defaults, indexes.Select(index => (SortingContext)index.SortCommandParameter));

            // Entry 2 of the default list is used as the by-name ascending order.
            var byNameAscending = (SortingContext)indexes[2].SortCommandParameter;
            Assert.True(sortingViewModel.CanSort(byNameAscending));
            sortingViewModel.Sort(byNameAscending);

            Assert.Equal(byNameAscending, queryManager.SearchContext.SortingContext);
            Assert.Equal(byNameAscending, sortingViewModel.SortingContext);
            // The order in force is not offered again.
            Assert.False(sortingViewModel.CanSort(new SortingContext(SortingContext.SortOrderEnum.SortByName, true)));
        }
    }
}
