/*
 * Tests BrandedNavigationControllerBase against the back-end. It loads the channels a product id
 * is registered for and, with a remote organizer attached, walks a channel's navigation tree from
 * levels of keyword groups down to matches and back. The channel list is fetched when the
 * controller is constructed, so the static server address on WebServiceClientMobileAdapter is set
 * before any controller is made. The tree test seeds matches whose segments carry keyword pairs
 * and defines a two-level tree over Action and Player. It builds a remote presenter context and
 * organizer, then polls the organizer's lists as each step's answers arrive.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Library.Base;
using Renmevik.Model.WebPresenter;
using Renmevik.Model.WebSession;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Xunit;
using MobilePresenterData = Renmevik.Model.RemotePresenter.MobilePresenterData;
using RemotePresenterItemFactory = Renmevik.Model.RemotePresenter.PresenterItemFactory;

namespace Renmevik.Tests.AppBase
{
    [Collection("BackEnd")]
    public class BrandedNavigationTests
    {
        private readonly BackEndFixture m_backEnd;

        public BrandedNavigationTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>
        /// Supplies only the product id and an optional organizer; the base's third argument stays
        /// null.
        /// </summary>
        private sealed class BrandedNavigation : BrandedNavigationControllerBase
        {
            public BrandedNavigation(string productId, IRemoteOrganizerViewModel organizer = null) : base(new ProductInfo { ProductId = productId }, organizer, null) { }
        }

        [Fact]
        public async Task TheBrandsChannelsComeFromTheBackEndAndTheSelectedOneIsFoundInThem()
        {
            long first = await m_backEnd.CreateAccountAsync("brand-one@example.org", "pw");
            long second = await m_backEnd.CreateAccountAsync("brand-two@example.org", "pw");
            // The channels are registered in reverse creation order, so the assertion can tell the
            // brand's order from creation order.
            await m_backEnd.AdminAsync("brands", new { ProductId = "org.example.brand", ChannelIds = new[] { second, first } }, null);
            // A static setting, so it applies to every controller built after it.
            WebServiceClientMobileAdapter.ServerBaseUrl = m_backEnd.Server.BaseUrl;

            var navigation = new BrandedNavigation("org.example.brand");
            var other = new BrandedNavigation("org.example.unbranded");
            // Polls up to 200 times at 25 ms, about five seconds, until both controllers have a
            // list; an unregistered product ends with an empty list, not null.
            for (int i = 0; i < 200 && (navigation.ChannelList == null || other.ChannelList == null); i++)
                await Task.Delay(25);

            Assert.Equal(new[] { second, first }, navigation.ChannelList.ConvertAll(c => c.Id));
            Assert.Equal("brand-two@example.org", navigation.ChannelList[0].Name);
            Assert.Empty(other.ChannelList);
            // None of the list was selected: its first is.
            Assert.Equal("brand-two@example.org", navigation.CurrentChannelInfo.Name);
            // Setting ChannelId switches CurrentChannelInfo to the matching entry of the list.
            navigation.ChannelId = first;
            Assert.Equal("brand-one@example.org", navigation.CurrentChannelInfo.Name);
        }

        /// <summary>
        /// Creates one match with a single scene whose segments are numbered from 0. Each segment
        /// spans 10 units and starts 20 after the previous one, so segment 1 has CueIn 20 and
        /// CueOut 30. Each keyword string is split at '|', so "Action|Goal" becomes two parts.
        /// </summary>
        private async Task AddMatchAsync(long channel, long collection, string name, params string[][] segments)
        {
            var scene = new { MediaPath = "a.mp4", Segments = segments.Select((keywords, i) => new { Name = name + " " + i, CueIn = i * 20, CueOut = i * 20 + 10, Keywords = keywords.Select(k => k.Split('|')).ToArray() }).ToArray() };
            await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = name, Date = new DateTime(2026, 4, 1), Scenes = new[] { scene } }, "matchId");
        }

        [Fact]
        public async Task ATreeOfTheBrandsChannelIsWalkedDownToItsMatchesAndBack()
        {
            long channel = await m_backEnd.CreateAccountAsync("brand-tree@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "League" }, "collectionId");
            // Lions has two segments, Goal with Ann and Corner with Bob; Tigers has Goal with Cat;
            // Bears has Foul with Ann. These decide the groups and matches expected below.
            await AddMatchAsync(channel, collection, "Lions", new[] { "Action|Goal", "Player|Ann" }, new[] { "Action|Corner", "Player|Bob" });
            await AddMatchAsync(channel, collection, "Tigers", new[] { "Action|Goal", "Player|Cat" });
            await AddMatchAsync(channel, collection, "Bears", new[] { "Action|Foul", "Player|Ann" });
            // Each tree level groups by one keyword; SearchSource and SearchResultType are sent as
            // given.
            var level = new Func<string, object>(keyword => new { Level = new[] { keyword }, SearchSource = 4, SearchResultType = 0 });
            // One tree, "By action", whose first level groups by Action and whose second groups by
            // Player.
            await m_backEnd.AdminAsync("navigationtrees", new { ChannelId = channel, Trees = new[] { new { Name = "By action", Levels = new[] { level("Action"), level("Player") } } } }, "channelId");
            await m_backEnd.AdminAsync("brands", new { ProductId = "org.example.brand-tree", ChannelIds = new[] { channel } }, null);
            WebServiceClientMobileAdapter.ServerBaseUrl = m_backEnd.Server.BaseUrl;

            // The remote organizer over the presenter context as the application builds them.
            var configuration = new PresenterItemFactoryConfiguration { MatchConfiguration = PIMatch.Configuration.All, SceneConfiguration = PIScene.Configuration.All, SegmentConfiguration = PISegment.Configuration.All };
            var factory = new RemotePresenterItemFactory(new PresenterItemViewModelFactory(), configuration);
            var context = new MobilePresenterData("en", new[] { "en" }, factory);
            // The factory and the context refer to each other, so the factory gets the context
            // only after the context is built.
            factory.PresenterContext = context;
            context.SessionManager.Server = m_backEnd.Server.BaseUrl;
            Assert.True(await BackEndFixture.SignInAsync(context.SessionManager, new LoginViewModel(context) { UserName = "brand-tree@example.org", Password = "pw" }.Login));
            var organizer = new RemoteOrganizerViewModel();
            organizer.Init(new OrganizerInitParams { PresenterContext = context });
            organizer.SearchInContext = true;

            // The brand's channel is selected: its tree is navigated from its root.
            var navigation = new BrandedNavigation("org.example.brand-tree", organizer);
            var trees = organizer.NavigationViewModel;
            // Two tree entries are expected; the test later opens the one at index 1.
            Assert.True(await BackEndFixture.WaitForAsync(() => trees.NavigationTreeIndexList?.Count == 2, 10000));
            var groups = trees.NavigationGroupListerViewModel;
            // Returns an empty array while the group list is still null, so the polls never throw.
            Func<string[]> names = () => groups.NavigationGroupList?.Select(g => g.GroupName).ToArray() ?? new string[0];
            // The default tree's level is listed first (the lister takes every answer, a late one too).
            Assert.True(await BackEndFixture.WaitForAsync(() => names().Length == 1, 10000), string.Join(",", names()));
            // Opens the tree at index 1; the seeded Action keywords are Goal, Corner and Foul, and
            // the wait below expects four groups.
            trees.NavigateRoot(trees.NavigationTreeIndexList[1].NavigationTreeDefinition);
            Func<string[]> matches = () => organizer.BrowsingViewModel.PresenterItemListerViewModel.PresenterItemList?.Select(m => m.Name).OrderBy(n => n).ToArray() ?? new string[0];
            Assert.True(await BackEndFixture.WaitForAsync(() => names().Length == 4, 10000), string.Join(",", names()));

            // A group with a level below it lists that level; its "all videos of" group opens the matches under it.
            navigation.NavigateForward((NavigationGroupViewModel)groups.NavigationGroupList.Single(g => g.GroupName == "Action|Goal"));
            // Under Action|Goal: the "All videos of" group plus the players of Goal segments, Ann
            // from Lions and Cat from Tigers, three in all.
            Assert.True(await BackEndFixture.WaitForAsync(() => names().Length == 3, 10000), string.Join(",", names()));
            Assert.True(organizer.IsOrganizerModeNavigation);
            // Index 0 is the "All videos of Action|Goal" group, as the list checked after going
            // back shows.
            navigation.NavigateForward((NavigationGroupViewModel)groups.NavigationGroupList[0]);
            Assert.True(organizer.IsOrganizerModeBrowsing);
            // Goal occurs only in Lions and Tigers; names are sorted before comparing.
            Assert.True(await BackEndFixture.WaitForAsync(() => matches().SequenceEqual(new[] { "Lions", "Tigers" }), 10000), string.Join(",", matches()));
            // Back from them: the level they were opened from.
            Assert.True(navigation.CanNavigateBack());
            navigation.NavigateBack();
            Assert.True(organizer.IsOrganizerModeNavigation);
            // Compared at once without polling, so going back must have restored the level's list
            // by the time NavigateBack returns.
            Assert.Equal(new[] { "All videos of Action|Goal", "Player|Ann", "Player|Cat" }, names());

            // A group of the last level (none below it) opens its matches; back, its level again.
            navigation.NavigateForward((NavigationGroupViewModel)groups.NavigationGroupList.Single(g => g.GroupName == "Player|Ann"));
            Assert.True(organizer.IsOrganizerModeBrowsing);
            // Ann under Goal is only in Lions; Bears also has Ann, but in a Foul segment.
            Assert.True(await BackEndFixture.WaitForAsync(() => matches().SequenceEqual(new[] { "Lions" }), 10000), string.Join(",", matches()));
            navigation.NavigateBack();
            Assert.True(organizer.IsOrganizerModeNavigation);
            // Polled this time, so the list may arrive after NavigateBack returns.
            Assert.True(await BackEndFixture.WaitForAsync(() => names().SequenceEqual(new[] { "All videos of Action|Goal", "Player|Ann", "Player|Cat" }), 10000), string.Join(",", names()));
        }
    }
}
