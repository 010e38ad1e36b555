using System;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Xunit;

namespace Renmevik.Tests.Organizer
{
    /// <summary>
    /// The local organizer over matches of the local store: listed, sorted and searched through
    /// its view models.
    /// </summary>
    [Collection("LocalStore")]
    public class LocalOrganizerTests : LocalStoreTestBase
    {
        static void StoreMatch(long id, string name, int day, string segmentName)
        {
            var document = new Document { Id = id, Name = name, MediaRootDir = "match" + id, ModifiedDate = new DateTime(2026, 3, day), Keywords = new KeywordList { new Keyword(new[] { "Team", name.Split(' ')[0] }) } };
            var scene = new Scene { Id = 1, ReferenceId = 1, Name = "scene", DeviceTracks = new DeviceTrackList { new DeviceTrack() } };
            document.AddScene(scene);
            document.Segments.Add(new Segment { Id = 10 + id, ReferenceId = (int)(10 + id), Name = segmentName, CueIn = 0, CueOut = 100, Scene = scene });
            TxManager.Instance.SaveMatch(document, false);
        }

        [Fact]
        public void LocalMatchesAreListedSortedAndSearched()
        {
            StoreMatch(1, "Émile cup", 2, "goal");
            StoreMatch(2, "Derby", 9, "corner");
            StoreMatch(3, "Cup final", 5, "penalty");

            var organizer = new LocalOrganizerViewModel();
            organizer.Init(new OrganizerInitParams { PresenterContext = new PresenterData("en-US", new string[0]) });
            var lister = organizer.BrowsingViewModel.PresenterItemListerViewModel;
            Func<string[]> names = () => lister.PresenterItemList.Select(item => item.Name).ToArray();

            organizer.Refresh();
            // Newest first by default.
            Assert.Equal(new[] { "Derby", "Cup final", "Émile cup" }, names());

            lister.SortingViewModel.Sort(new SortingContext(SortingContext.SortOrderEnum.Name, true));
            Assert.Equal(new[] { "Cup final", "Derby", "Émile cup" }, names());

            // Titles are searched without case or accents; segments by their names.
            organizer.SearchViewModel.Search("EMILE");
            Assert.Equal(new[] { "Émile cup" }, names());
            ((QueryManagerBase)organizer.QueryManager).FilterSource = IFilter.FilterSourceFlags.Segment;
            organizer.SearchViewModel.Search("corn");
            Assert.Equal(new[] { "Derby" }, names());
            organizer.SearchViewModel.ClearAllFilter();
            Assert.Equal(3, lister.PresenterItemList.Count());

            // Keyword filters (a navigation's path) keep the matches holding all (And) or any (Or) of their keywords.
            var derby = new Keyword(new[] { "Team", "Derby" });
            var cup = new Keyword(new[] { "Team", "Cup" });
            FilterContext filters = organizer.QueryManager.SearchContext.FilterContext;
            filters.ReplaceAllKeywordFilter(new[] { new KeywordFilter(new KeywordList { derby, cup }, IFilter.FilterSourceFlags.Match, KeywordFilter.LogicEnum.Or) });
            organizer.Refresh();
            Assert.Equal(new[] { "Cup final", "Derby" }, names());
            filters.ReplaceAllKeywordFilter(new[] { new KeywordFilter(new KeywordList { derby, cup }, IFilter.FilterSourceFlags.Match, KeywordFilter.LogicEnum.And) });
            organizer.Refresh();
            Assert.Empty(lister.PresenterItemList);
            filters.ReplaceAllKeywordFilter(new KeywordFilter[0]);

            // A collection lists the matches the store keeps in it.
            TxManager.Instance.SaveCollection(new LocalCollectionRecord { Id = 4, Name = "Cups", MatchIds = { 1, 3 } });
            ((LocalBrowsingViewModel)organizer.BrowsingViewModel).PresenterItemCollection = (IPresenterItemCollection)organizer.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 4));
            organizer.Refresh();
            Assert.Equal(new[] { "Cup final", "Émile cup" }, names());

            // Left empty: the lister follows the (static) current match until the organizer is disposed.
            organizer.SearchViewModel.Search("no such match");
            Assert.Empty(lister.PresenterItemList);
        }

        [Fact]
        public void AListWithNothingSelectedLeavesNoCurrentMatch()
        {
            StoreMatch(1, "Derby", 9, "corner");
            StoreMatch(2, "Cup final", 5, "penalty");

            var organizer = new LocalOrganizerViewModel();
            organizer.Init(new OrganizerInitParams { PresenterContext = new PresenterData("en-US", new string[0]) });
            var lister = organizer.BrowsingViewModel.PresenterItemListerViewModel;
            organizer.Refresh();
            Assert.Equal(2, lister.PresenterItemList.Count());

            // A list control sets index -1 when nothing is selected.
            lister.CurrentItemIndex = -1;

            Assert.Null(lister.CurrentItem);
            Assert.Equal(-1, lister.CurrentItemIndex);
        }

        [Fact]
        public void AMatchAddedToTheCacheTakesItsPlaceInTheOpenList()
        {
            StoreMatch(1, "Derby", 9, "corner");
            StoreMatch(2, "Émile cup", 2, "goal");
            var organizer = new LocalOrganizerViewModel();
            organizer.Init(new OrganizerInitParams { PresenterContext = new PresenterData("en-US", new string[0]) });
            organizer.Refresh();

            // As a synchronization brings a match in: read from the store into the global cache.
            StoreMatch(3, "Cup final", 5, "penalty");
            organizer.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 3));
            var lister = organizer.BrowsingViewModel.PresenterItemListerViewModel;
            Func<string[]> names = () => lister.PresenterItemList.Select(item => item.Name).ToArray();
            Assert.Equal(new[] { "Derby", "Cup final", "Émile cup" }, names());

            // Date (a SortingContext's default) and PublishMatchesFirst (My Videos' default; local matches are
            // never promoted) place it by creation date too, where reading the list again puts it.
            foreach (var order in new[] { SortingContext.SortOrderEnum.Date, SortingContext.SortOrderEnum.PublishMatchesFirst })
            {
                lister.SortingViewModel.Sort(new SortingContext(order, false));
                StoreMatch(4 + (int)order, "Final " + order, 3 + 2 * (int)order, "goal");
                organizer.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 4 + (int)order));
                string[] open = names();
                organizer.Refresh();
                Assert.Equal(names(), open);
            }
        }

        [Fact]
        public void ADisposedOrganizersListNoLongerFollowsTheCacheNorTheCurrentMatch()
        {
            StoreMatch(1, "Derby", 9, "corner");
            StoreMatch(2, "Cup final", 5, "penalty");
            var organizer = new LocalOrganizerViewModel();
            organizer.Init(new OrganizerInitParams { PresenterContext = new PresenterData("en-US", new string[0]) });
            organizer.Refresh();
            var lister = organizer.BrowsingViewModel.PresenterItemListerViewModel;
            lister.HasAlwaysCurrentItem = true;
            Assert.Equal(0, lister.CurrentItemIndex);
            organizer.Dispose();

            // Another screen makes the second match the current one.
            ((IPresenterItemViewModel)lister.PresenterItemList[1].Extension).IsCurrent2 = true;
            Assert.Equal(0, lister.CurrentItemIndex);

            // The context's cache lives on (as the schedulers keep it); a match read into it stays out of the disposed list.
            StoreMatch(3, "Émile cup", 2, "goal");
            organizer.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 3));
            Assert.Equal(new[] { "Derby", "Cup final" }, lister.PresenterItemList.Select(item => item.Name).ToArray());
        }
    }
}
