/*
 * Checks two things about navigation group view models. Sorting a list of them orders the groups
 * by name. The comparer treats two groups with the same name as equal, whatever their counts.
 */
using System.Collections.Generic;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Organizer;
using Xunit;

namespace Renmevik.Tests.Organizer
{
    public class NavigationGroupViewModelTests
    {
        /// <summary>
        /// Builds a documents-sourced group whose one-word topic keyword becomes its name, while
        /// count sets only the total item count, so name and count can vary on their own.
        /// </summary>
        private static NavigationGroupViewModel Group(string topic, int count)
        {
            return new NavigationGroupViewModel(new NavigationGroup
            {
                GroupTopic = new Keyword(new[] { topic }),
                SourceType = NavigationGroup.SourceTypeEnum.Documents,
                TotalItemCount = count,
            });
        }

        [Fact]
        public void GroupsSortByNameAndAGroupOfTheSameNameIsNotListedTwice()
        {
            var groups = new List<INavigationGroupViewModel> { Group("Team B", 3), Group("Team A", 5), Group("Team C", 1) };
            groups.Sort();
            Assert.Equal(new[] { "Team A", "Team B", "Team C" }, groups.Select(group => group.GroupName));

            // The lister keeps one group per name when pages are appended.
            var comparer = new NavigationGroupViewModelComparer();
            // Team C with count 7 still matches the listed Team C with count 1, because the
            // comparer looks at the name and not the count.
            Assert.Contains(Group("Team C", 7), groups, comparer);
            Assert.DoesNotContain(Group("Team D", 1), groups, comparer);
        }
    }
}
