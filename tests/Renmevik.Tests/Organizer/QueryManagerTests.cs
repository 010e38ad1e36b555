/*
 * Checks text search in the query manager on a bare organizer. A search replaces all filters with
 * one string filter on the current filter source, and later edits of the search text update that
 * filter in place. Clearing empties both the text and the filter.
 */
using Renmevik.Library.Base;
using Renmevik.ViewModel.Organizer;
using Xunit;

namespace Renmevik.Tests.Organizer
{
    public class QueryManagerTests
    {
        /// <summary>
        /// An empty organizer subclass, which is all the query manager's constructor is given here.
        /// </summary>
        private sealed class BareOrganizer : OrganizerViewModelBase
        {
        }

        [Fact]
        public void SearchKeepsOneTextFilterOnTheChosenSource()
        {
            var queryManager = new QueryManagerBase(new BareOrganizer());
            FilterContext filterContext = queryManager.SearchContext.FilterContext;
            filterContext.ReplaceAllKeywordFilter(new[] { new KeywordFilter() });

            queryManager.Search("goal");
            // A new text search drops the other filters.
            Assert.Equal("goal", filterContext.GetStringFilter(IFilter.FilterSourceFlags.Title).StringRequest);
            Assert.Empty(filterContext.GetAllKeywordFilterList());

            StringFilter titleFilter = filterContext.GetStringFilter(IFilter.FilterSourceFlags.Title);
            queryManager.StringToSearch = "corner";
            // The filter of the same source is updated in place.
            Assert.Same(titleFilter, filterContext.GetStringFilter(IFilter.FilterSourceFlags.Title));
            Assert.Equal("corner", titleFilter.StringRequest);

            // Switching the source to Segment and searching again removes the Title filter, so the
            // formatted filter holds only the segment text.
            queryManager.FilterSource = IFilter.FilterSourceFlags.Segment;
            queryManager.Search("penalty");
            Assert.False(filterContext.HasStringFilterSource(IFilter.FilterSourceFlags.Title));
            Assert.Equal("penalty", filterContext.FormattedFilter);

            // After clearing, the Segment string filter reads back empty text, and the search text
            // is empty as well.
            queryManager.ClearAllFilter();
            Assert.Equal(string.Empty, queryManager.StringToSearch);
            Assert.Equal(string.Empty, filterContext.GetStringFilter(IFilter.FilterSourceFlags.Segment).StringRequest);
        }
    }
}
