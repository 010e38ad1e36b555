/*
 * Checks how the presenter item counter stores and shows counts keyed by navigation path and by a
 * boolean target flag. It also checks that a filtered list count is kept apart from the path
 * count. Stored counts are found by the contents of the path, and a shown count is hidden once the
 * path or target no longer matches.
 */
using Renmevik.Library.Base;
using Renmevik.ViewModel.Organizer;
using Xunit;

namespace Renmevik.Tests.Organizer
{
    public class PresenterItemCounterTests
    {
        private static NavigationPath Path(params string[] topics)
        {
            var path = new NavigationPath();
            foreach (string topic in topics)
            {
                path.Add(new NavigationPathItem(new NavigationHeader(), new Keyword(new[] { topic })));
            }
            return path;
        }

        [Fact]
        public void CountsFollowThePathAndTargetTheyWereCountedFor()
        {
            var counter = new PresenterItemCounterViewModel();
            NavigationPath root = Path();
            NavigationPath team = Path("Team A");

            // Update both stores and shows 12 for the root, while Store only records 5 for the
            // team path, so the shown count stays 12.
            counter.UpdateNavigationPathPresenterItemCount(root, 12, true);
            counter.StoreNavigationPathPresenterItemCount(team, 5, true);
            Assert.Equal(12, counter.NavigationPathPresenterItemCount);

            // The same path counted for segments is another count.
            Assert.False(counter.HasNavigationPathPresenterItemCount(team, false));
            counter.HideNavigationPathPresenterItemCountIfDoesNotMatch(root, false);
            Assert.Equal(PresenterItemCounterViewModel.UNKNOWN_COUNT, counter.NavigationPathPresenterItemCount);

            // A newly built path with the same topic finds the stored count, so lookup compares
            // path contents rather than object identity.
            Assert.True(counter.HasNavigationPathPresenterItemCount(Path("Team A"), true));
            counter.LoadNavigationPathPresenterItemCount(team, true);
            Assert.Equal(5, counter.NavigationPathPresenterItemCount);

            // A list read without a filter counts the path; with a filter only the filtered count.
            var filter = new FilterContext();
            // With an empty filter context the 4 replaces the shown path count. Once a title
            // filter is set, the 2 goes only to the filtered count and the path count keeps 4.
            counter.UpdateFilterContextPresenterItemCount(team, filter, 4, true);
            Assert.Equal(4, counter.NavigationPathPresenterItemCount);
            filter.ReplaceAllFilter(new StringFilter("goal", IFilter.FilterSourceFlags.Title));
            counter.UpdateFilterContextPresenterItemCount(team, filter, 2, true);
            Assert.Equal(4, counter.NavigationPathPresenterItemCount);
            Assert.Equal(2, counter.FilterContextPresenterItemCount);
        }
    }
}
