/*
 * Checks how a navigation manager picks the result types of the current and parent levels from its
 * tree as a keyword path grows. Also checks that the tree list view model announces its list both
 * when initialized and when its settings raise a change. A small settings class holds the trees
 * and raises that change when told to.
 */
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Organizer;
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
            var manager = new NavigationManager(context, null);
            // All videos: documents.
            Assert.Equal(ResultType.Association, manager.GetCurrentNavigationSearchResultType());

            // A two-level tree: at the root, with an empty path, both the current and the parent
            // level read the first level's Association.
            manager.CurrentNavigationTree = new NavigationTreeDefinition
            {
                Levels = { new NavigationTreeDefinitionItem { SearchResultType = ResultType.Association }, new NavigationTreeDefinitionItem { SearchResultType = ResultType.Media } }
            };
            Assert.Equal((ResultType.Association, ResultType.Association), (manager.GetCurrentNavigationSearchResultType(), manager.GetParentNavigationSearchResultType()));

            // One keyword on the path moves to the second level: the current level is Media, the
            // parent Association.
            context.GoNavigationPathForward(new Keyword(new[] { "Team", "A" }), new NavigationHeader());
            Assert.Equal((ResultType.Media, ResultType.Association), (manager.GetCurrentNavigationSearchResultType(), manager.GetParentNavigationSearchResultType()));

            // A second keyword goes past the tree's last level, so the current and parent levels
            // both stay on that last level, Media.
            context.GoNavigationPathForward(new Keyword(new[] { "Action", "Goal" }), new NavigationHeader());
            Assert.Equal((ResultType.Media, ResultType.Media), (manager.GetCurrentNavigationSearchResultType(), manager.GetParentNavigationSearchResultType()));
        }

        /// <summary>
        /// Settings holding a tree list; Retrieved raises the list's property change the way a
        /// finished retrieval would, and the error event accepts handlers and drops them.
        /// </summary>
        private class TreeSettings : BindableObject, INavigationSettings
        {
            public NavigationTreeDefinitionList NavigationTreeDefinitionList { get; } = new NavigationTreeDefinitionList();
            public NavigationTreeDefinition DefaultNavigationTreeDefinition => null;
            public bool IsRetrievingNavigationDefinitionTreeList => false;
            public bool HasNavigationTreeDefinitionList => NavigationTreeDefinitionList.Count > 0;
            public event DataAccessorErrorHandler NavigationTreeDefinitionListRetrieveError { add { } remove { } }
            public void Retrieved() => RaisePropertyChanged("NavigationTreeDefinitionList");
        }

        [Fact]
        public void TheTreeListViewModelAnnouncesItsListOnInitAndWhenTheSettingsChangeIt()
        {
            var settings = new TreeSettings();
            var treeList = new NavigationTreeDefinitionListViewModel();
            int announced = 0;
            // Counts only the list's change notifications, ignoring other properties.
            treeList.PropertyChanged += (sender, e) => announced += e.PropertyName == "NavigationTreeDefinitionList" ? 1 : 0;

            settings.NavigationTreeDefinitionList.Add(new NavigationTreeDefinition { Name = "By team" });
            treeList.Init(new NavigationManager(new NavigationContext(), settings), null);
            // After Init there is one announcement and two entries for one tree, so the view
            // model's list holds one entry more than the settings' list.
            Assert.Equal((1, 2), (announced, treeList.NavigationTreeDefinitionList.Count));

            settings.NavigationTreeDefinitionList.Add(new NavigationTreeDefinition { Name = "By action" });
            // Adding to the settings' list is not enough on its own; Retrieved raises the change,
            // after which the view model announces again and lists three entries.
            settings.Retrieved();
            Assert.Equal((2, 3), (announced, treeList.NavigationTreeDefinitionList.Count));
        }
    }
}
