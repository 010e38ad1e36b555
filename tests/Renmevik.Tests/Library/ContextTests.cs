/*
 * Tests the library's search and navigation contexts. The cases cover converting a navigation path
 * into keyword filters, stepping forward and back through a navigation tree, choosing the tree
 * that fits a saved path, and round-tripping InitParams through their comma-separated key=value
 * string. Tree builds a named NavigationTreeDefinition whose levels each pair a filter source with
 * a one-component keyword.
 */
using System.Collections.Generic;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Xunit;

namespace Renmevik.Tests.Library
{
    public class ContextTests
    {
        /// <summary>
        /// Each tuple becomes one level in the order given; the level's keyword holds just the
        /// level name.
        /// </summary>
        static NavigationTreeDefinition Tree(string name, params (IFilter.FilterSourceFlags source, string level)[] levels)
        {
            return new NavigationTreeDefinition
            {
                Name = name,
                Levels = levels.Select(l => new NavigationTreeDefinitionItem { SearchSource = l.source, Level = new Keyword(new[] { l.level }) }).ToList(),
            };
        }

        [Fact]
        public void NavigationPathBecomesKeywordFiltersAheadOfTheOtherFilters()
        {
            var search = new SearchContext();
            search.FilterContext.ReplaceAllFilter(new StringFilter("rain", IFilter.FilterSourceFlags.Title));
            search.NavigationContext.NavigationPath.Add(new NavigationPathItem(new NavigationHeader(NavigationHeader.NavigationSourceEnum.Match), new Keyword(new[] { "Team", "Blue" })));
            search.NavigationContext.NavigationPath.Add(new NavigationPathItem(new NavigationHeader(NavigationHeader.NavigationSourceEnum.Segment), new Keyword(new[] { "Player", "John" })));

            // Each path item becomes a keyword filter carrying its header's source, in path order:
            // Match first, then Segment. The existing title filter is kept, the navigation is
            // cleared, and the sorting is left unchanged.
            SearchContext converted = NavigationContextLoader.ConvertNavigationContextToFilterContext(search);

            Assert.False(converted.NavigationContext.HasNavigation);
            List<KeywordFilter> filters = converted.FilterContext.GetAllKeywordFilterList();
            Assert.Equal(new[] { IFilter.FilterSourceFlags.Match, IFilter.FilterSourceFlags.Segment }, filters.Select(f => f.FilterSource));
            // The keyword's components are joined with '|' in its database mapping string.
            Assert.Equal("Team|Blue", filters[0].KeywordList.ToDBMappingString());
            Assert.Equal("rain", converted.FilterContext.GetStringFilter(IFilter.FilterSourceFlags.Title).StringRequest);
            Assert.Equal(search.SortingContext, converted.SortingContext);
        }

        [Fact]
        public void NavigatingForwardAndBackKeepsPathAndHeaderInStep()
        {
            var byTeam = Tree("By team", (IFilter.FilterSourceFlags.Match, "Team"), (IFilter.FilterSourceFlags.Segment, "Player"));
            var navigation = new NavigationContext();
            var changes = new List<string>();
            navigation.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            // Resetting starts the path empty, with the header on the tree's first level.
            navigation.ResetNavigationPath(NavigationHeader.CreateDefaultNavigationHeader(byTeam));

            // Each forward step appends the chosen keyword and moves the header to the next level.
            // The null on the second step is given because no level follows the last one.
            navigation.GoNavigationPathForward(new Keyword(new[] { "Team", "Blue" }), new NavigationHeader(byTeam.Levels[1]));
            navigation.GoNavigationPathForward(new Keyword(new[] { "Player", "John" }), null);
            Assert.Equal(2, navigation.NavigationPath.NavigationLevel);
            // The full keyword list for the Match source holds only the first step's keyword,
            // since the second step was taken at the Segment level.
            Assert.Equal("Team|Blue", navigation.NavigationPath.GetNavigationPathFullKeywordList(NavigationHeader.NavigationSourceEnum.Match).ToDBMappingString());

            // Going back to the first path item returns to level 0 and restores the header that
            // item was taken under.
            navigation.NavigateBack(navigation.NavigationPath[0]);
            Assert.Equal(0, navigation.NavigationPath.NavigationLevel);
            Assert.Equal(new NavigationHeader(byTeam.Levels[0]), navigation.NavigationHeader);
            // Eight property-change notifications are counted across the reset, the two forward
            // steps and the step back.
            Assert.Equal(8, changes.Count);
        }

        [Fact]
        public void MostCompatibleTreeIsTheOneMatchingTheSavedPath()
        {
            var byTeam = Tree("By team", (IFilter.FilterSourceFlags.Match, "Team"), (IFilter.FilterSourceFlags.Segment, "Player"));
            var byAction = Tree("By action", (IFilter.FilterSourceFlags.Segment, "Action"));
            // The action tree is listed first, so the match must come from compatibility rather
            // than list order.
            var trees = new NavigationTreeDefinitionList { byAction, byTeam };
            var navigation = new NavigationContext();
            navigation.NavigationPath.Add(new NavigationPathItem(new NavigationHeader(byTeam.Levels[0]), new Keyword(new[] { "Team", "Blue" })));
            new NavigationHeader(byTeam.Levels[1]).DeepCopyTo(navigation.NavigationHeader);

            // The saved path item and header both come from the team tree's levels, so that tree
            // is chosen.
            Assert.Same(byTeam, NavigationContextLoader.FindFirstMostCompatibleNavigationTreeDefinition(navigation, 0, trees));

            // Fitting the path to the action tree drops the path item that tree cannot hold. The
            // header falls back to a default for the action tree's only source, Segment.
            NavigationContext rebuilt = NavigationContextLoader.BuildCompatibleNavigationContext(byAction, navigation);
            Assert.Empty(rebuilt.NavigationPath);
            Assert.Equal(new NavigationHeader(NavigationHeader.NavigationSourceEnum.Segment), rebuilt.NavigationHeader);
        }

        /// <summary>
        /// Splits the init-param string at commas and each pair at its first '='. Values containing
        /// commas or quotes must therefore arrive encoded so that they survive this split; the
        /// names used below test exactly that.
        /// </summary>
        static InitParams RoundTrip(InitParams source, bool forEmbedCode)
        {
            var values = new Dictionary<string, string>();
            foreach (string pair in source.GetInitParamString(forEmbedCode, true).Split(','))
            {
                int equals = pair.IndexOf('=');
                values[pair.Substring(0, equals)] = pair.Substring(equals + 1);
            }
            var target = new InitParams();
            target.Init(values);
            return target;
        }

        [Fact]
        public void EmbedCodeInitParamsCarrySmartPlaylistsWithTheirSearch()
        {
            var search = new SearchContext();
            search.FilterContext.ReplaceAllKeywordFilter(new[] { new KeywordFilter(new KeywordList { new Keyword(new[] { "Action", "Goal" }) }, IFilter.FilterSourceFlags.Segment, KeywordFilter.LogicEnum.Or) });
            var playlist = new SmartPlayList { Name = "Goals, all", MaxResultItemCount = 20, Query = new SmartPlayListQuery { Context = new DCPReference(3, 4), SearchContext = search } };

            // With the embed-code flag set, the playlists travel in the string together with their
            // query's context and search.
            InitParams target = RoundTrip(new InitParams { PlaylistList = new PlaylistList { playlist } }, true);

            SmartPlayList read = Assert.Single(target.PlaylistList);
            Assert.Equal("Goals, all", read.Name);
            Assert.Equal(20, read.MaxResultItemCount);
            Assert.Equal(new DCPReference(3, 4), read.Query.Context);
            // The search comes back equal, not the same instance, so it is compared by value.
            Assert.Equal(search, read.Query.SearchContext);
        }

        [Fact]
        public void InitParamStringCarriesReferenceSearchTreesAndMatch()
        {
            var search = new SearchContext();
            // Commas, quotes, an ampersand and apostrophes in the request must pass through the
            // string unchanged.
            search.FilterContext.ReplaceAllFilter(new StringFilter("a, \"quoted\" & 'b'", IFilter.FilterSourceFlags.Title));
            var source = new InitParams
            {
                ContentReference = new DCPReference(3, 4, 5),
                MatchSearchContext = search,
                NavigationTreeDefinitionList = new NavigationTreeDefinitionList { Tree("By team", (IFilter.FilterSourceFlags.Match, "Team")) },
                MatchBasic = new MatchBasic { Id = 5, Name = "Final, 2nd half", CollectionId = 4 },
            };

            // Without the embed-code flag, the string still carries the content reference, the
            // match search, the trees and the match.
            InitParams target = RoundTrip(source, false);

            Assert.Equal(source.ContentReference, target.ContentReference);
            Assert.Equal(search, target.MatchSearchContext);
            Assert.Equal("Team", target.NavigationTreeDefinitionList.Single().Levels.Single().Level.ToString());
            Assert.Equal("Final, 2nd half", target.MatchBasic.Name);
        }
    }
}
