/*
 * Checks which search result type the navigation manager reports for the current level and for its
 * parent as the navigation context walks deeper into a two-level tree. With no tree it reports
 * Association. With a tree, each depth takes the type of its level, and depths past the last level
 * keep that last level's type.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Xunit;
using ResultType = Renmevik.Library.Base.NavigationTreeDefinitionItem.SearchResultTypeEnum;

namespace Renmevik.Tests.Organizer
{
    public class NavigationManagerTests
    {
        [Fact]
        public void ALevelListsWhatItsTreeLevelSaysAndTheLastLevelHoldsBelowIt()
        {
            var context = new NavigationContext();
            // Passing null for the settings leaves the manager with only the navigation context,
            // which is all this test needs for reading result types.
            var manager = new NavigationManager(context, null);
            // All videos: documents.
            Assert.Equal(ResultType.Association, manager.GetCurrentNavigationSearchResultType());

            manager.CurrentNavigationTree = new NavigationTreeDefinition
            {
                Levels = { new NavigationTreeDefinitionItem { SearchResultType = ResultType.Association }, new NavigationTreeDefinitionItem { SearchResultType = ResultType.Media } }
            };
            // At the root there is no parent level, so the parent is reported with the first
            // level's type as well.
            Assert.Equal((ResultType.Association, ResultType.Association), (manager.GetCurrentNavigationSearchResultType(), manager.GetParentNavigationSearchResultType()));

            context.GoNavigationPathForward(new Keyword(new[] { "Team", "A" }), new NavigationHeader());
            Assert.Equal((ResultType.Media, ResultType.Association), (manager.GetCurrentNavigationSearchResultType(), manager.GetParentNavigationSearchResultType()));

            context.GoNavigationPathForward(new Keyword(new[] { "Action", "Goal" }), new NavigationHeader());
            // At depth two the path is past the last defined level, so both current and parent
            // fall back to that last level's Media.
            Assert.Equal((ResultType.Media, ResultType.Media), (manager.GetCurrentNavigationSearchResultType(), manager.GetParentNavigationSearchResultType()));
        }
    }
}
