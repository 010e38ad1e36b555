using System;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Model.WebPresenter;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Xunit;
using MobilePresenterData = Renmevik.Model.RemotePresenter.MobilePresenterData;
using RemotePresenterItemFactory = Renmevik.Model.RemotePresenter.PresenterItemFactory;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The playlists screen's lister over the back-end stand-in: its kind buttons pick the
    /// playlists listed; the screen through the app sorts them, opens a static one with its items
    /// (playing its first from its start) and searches them by name.
    /// </summary>
    [Collection("BackEnd")]
    public class PlaylistListTests
    {
        private readonly BackEndFixture m_backEnd;

        public PlaylistListTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public async Task ThePlaylistsOfTheKindPickedAreListedByName()
        {
            long channel = await m_backEnd.CreateAccountAsync("playlists-screen@example.org", "pw");
            await m_backEnd.AdminAsync("playlists", new { ChannelId = channel, Name = "Best of", Items = new object[0] }, "playlistId");
            await m_backEnd.AdminAsync("smartplaylists", new { ChannelId = channel, Name = "All goals", Text = "goal" }, "playlistId");
            var factory = new RemotePresenterItemFactory(new PresenterItemViewModelFactory(), new PresenterItemFactoryConfiguration());
            var context = new MobilePresenterData("en", new[] { "en" }, factory);
            factory.PresenterContext = context;
            context.SessionManager.Server = m_backEnd.Server.BaseUrl;
            Assert.True(await BackEndFixture.SignInAsync(context.SessionManager, new LoginViewModel(context) { UserName = "playlists-screen@example.org", Password = "pw" }.Login));
            var lister = new PlaylistPresenterItemListerViewModel();
            lister.InitPresenterContext(context);
            lister.SortingViewModel.Sort(Renmevik.Model.Presenter.PlaylistSortOrder.Name);

            Assert.Equal(new[] { "All goals", "Best of" }, await ListedAsync(lister, () => lister.Activate(true)));
            Assert.Equal(new[] { "Best of" }, await ListedAsync(lister, () => lister.SearchViewModel.SearchKind(PlaylistKind.Static)));
            Assert.Equal(new[] { "All goals" }, await ListedAsync(lister, () => lister.SearchViewModel.SearchKind(PlaylistKind.Smart)));
        }

        [Fact]
        public async Task TheScreenSortsThePlaylistsByNameBothWaysAndOpensAStaticOneInTheTaggerWithItsItems()
        {
            var (channel, clip) = await CreatePlaylistAsync("playlists-app@example.org", "Highlights");
            await m_backEnd.AdminAsync("smartplaylists", new { ChannelId = channel, Name = "Every goal", Text = "goal" }, "playlistId");
            SignedIn.Run(m_backEnd, "playlists-app@example.org", host =>
            {
                host.Execute("nav " + Renmevik.Application.EasyCapture.NavigationHelpers.PLAYLIST_NAV_MENU_ID);
                Assert.True(SignedIn.WaitForTree(host, "\"Highlights\""), host.Execute("tree"));
                Assert.Contains("#items_count \"2\"", host.Execute("tree"));

                host.Execute("item PlaylistSortSpinnerView 0");
                Assert.True(host.WaitFor(() => Names(host).SequenceEqual(new[] { "Every goal", "Highlights" }), 10000), host.Execute("tree"));
                host.Execute("item PlaylistSortSpinnerView 1");
                Assert.True(host.WaitFor(() => Names(host).SequenceEqual(new[] { "Highlights", "Every goal" }), 10000), host.Execute("tree"));

                host.Execute("item PlaylistRecyclerView 0");
                Assert.True(host.WaitFor(() => host.Screens.Any(s => s is Renmevik.Application.EasyCapture.TaggerActivity), 10000), host.Execute("screens"));
                var application = (Renmevik.Application.EasyCapture.RenmevikExpressApplication)host.Application;
                Assert.Equal("Highlights", application.ApplicationController.ApplicationViewModel.TaggerViewModelConfiguration.PresenterItemDocument.Name);
                // Past the tagger's help pages, its navigator lists the items in the playlist's order and plays the first.
                for (int i = 0; i < 10 && host.Top is Renmevik.Application.EasyCapture.TaggerPromoCarouselActivity; i++)
                    host.Execute("tap screen_action_button");
                Assert.True(SignedIn.WaitForTree(host, "#taggerSectorsCount \"2\""), host.Execute("tree"));
                string tree = host.Execute("tree");
                Assert.True(tree.IndexOf("#NameLabel \"Corner\"") >= 0 && tree.IndexOf("#NameLabel \"Corner\"") < tree.IndexOf("#NameLabel \"Goal\""), tree);
                var player = application.ApplicationController.ApplicationViewModel.TaggerViewModel.VideoPlayerViewModel;
                Assert.True(host.WaitFor(() => player.SpecialSector?.Name == "Corner" && player.VideoPosition >= 60000000 && player.VideoPosition <= 90000000, 10000), player.SpecialSector?.Name + " " + player.VideoPosition);
                host.Execute("item match_navigator_list_view 1");
                Assert.True(host.WaitFor(() => player.SpecialSector?.Name == "Goal" && player.VideoPosition >= 10000000 && player.VideoPosition <= 50000000, 10000), player.SpecialSector?.Name + " " + player.VideoPosition);
            });
            System.IO.File.Delete(clip);
        }

        [Fact]
        public async Task AStaticPlaylistWhoseFirstItemStartsLaterOpensPlayingThatItem()
        {
            string clip = (await CreatePlaylistAsync("playlists-play@example.org", "Set pieces")).Clip;
            SignedIn.Run(m_backEnd, "playlists-play@example.org", host =>
            {
                host.Execute("nav " + Renmevik.Application.EasyCapture.NavigationHelpers.PLAYLIST_NAV_MENU_ID);
                // Searched by name (the screen keeps the text another test searched).
                host.Execute("menu 10");
                host.Execute("type focused Set pieces");
                Assert.True(host.WaitFor(() => Names(host).SequenceEqual(new[] { "Set pieces" }), 10000), host.Execute("tree"));
                host.Execute("item PlaylistRecyclerView 0");
                Assert.True(host.WaitFor(() => host.Screens.Any(s => s is Renmevik.Application.EasyCapture.TaggerActivity), 10000), host.Execute("screens"));
                for (int i = 0; i < 10 && host.Top is Renmevik.Application.EasyCapture.TaggerPromoCarouselActivity; i++)
                    host.Execute("tap screen_action_button");
                // The first item, the corner (6-9 s), plays from its start in its own section of the timeline (not
                // another item's): the time moves on inside it.
                var player = ((Renmevik.Application.EasyCapture.RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel.VideoPlayerViewModel;
                var navigation = player.VideoPlayerInterfaceProvider.SectionNavigation;
                Assert.True(host.WaitFor(() => player.SpecialSector?.Name == "Corner" && navigation.GetSection(navigation.GetSectionIndex(player.ComposerPosition)) == player.SpecialSector.ParentSection
                    && player.VideoPosition > 65000000 && player.VideoPosition <= 90000000, 10000), player.SpecialSector?.Name + " " + player.VideoPosition + " " + player.ComposerPosition);
                // Picked again after the goal, it plays from its start again (from 0:00 it took over 6 s to get there).
                host.Execute("item match_navigator_list_view 1");
                Assert.True(host.WaitFor(() => player.SpecialSector?.Name == "Goal" && player.VideoPosition > 15000000 && player.VideoPosition <= 50000000, 10000), player.SpecialSector?.Name + " " + player.VideoPosition);
                host.Execute("item match_navigator_list_view 0");
                Assert.True(host.WaitFor(() => player.SpecialSector?.Name == "Corner" && player.VideoPosition > 65000000 && player.VideoPosition <= 90000000, 5000), player.SpecialSector?.Name + " " + player.VideoPosition);
            });
            System.IO.File.Delete(clip);
        }

        [Fact]
        public async Task TheSearchFieldListsThePlaylistsWhoseNameHoldsTheText()
        {
            long channel = await SignedIn.CreateAccountAsync(m_backEnd, "playlists-search@example.org");
            await m_backEnd.AdminAsync("playlists", new { ChannelId = channel, Name = "Corner kicks", Items = new object[0] }, "playlistId");
            await m_backEnd.AdminAsync("smartplaylists", new { ChannelId = channel, Name = "Long throws", Text = "throw" }, "playlistId");
            SignedIn.Run(m_backEnd, "playlists-search@example.org", host =>
            {
                host.Execute("nav " + Renmevik.Application.EasyCapture.NavigationHelpers.PLAYLIST_NAV_MENU_ID);
                Assert.True(SignedIn.WaitForTree(host, "\"Long throws\""), host.Execute("tree"));
                // The toolbar's search item (10) opens its field, which has the focus.
                host.Execute("menu 10");
                Assert.Equal("typed into focused", host.Execute("type focused kick"));
                Assert.True(host.WaitFor(() => Names(host).SequenceEqual(new[] { "Corner kicks" }), 10000), host.Execute("tree"));
                host.Execute("type focused zzz");
                Assert.True(host.WaitFor(() => Names(host).Length == 0 && host.Execute("tree").Contains("\"0 playlist\""), 10000), host.Execute("tree"));
            });
        }

        /// <summary>
        /// The account, its channel subscribed, with a static playlist of a match's corner (6-9 s) and
        /// goal (1-5 s), in that order; gives the channel and the match's clip.
        /// </summary>
        private async Task<(long Channel, string Clip)> CreatePlaylistAsync(string userName, string name)
        {
            long channel = await SignedIn.CreateAccountAsync(m_backEnd, userName);
            // Shared: a static playlist asks for its items and segments with no security token.
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Games", IsPublic = true }, "collectionId");
            // A segment shows in a playlist once it has keywords; its scene plays a clip of the device's.
            string clip = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "playlists-" + Guid.NewGuid() + ".mp4");
            TaggerActivityTests.WriteClip(clip);
            long match = await m_backEnd.AdminAsync("matches", new
            {
                ChannelId = channel, CollectionId = collection, Name = "Derby", Date = new DateTime(2026, 5, 1),
                Scenes = new[] { new { MediaPath = clip, CueIn = 0, CueOut = 600000000, Segments = new[]
                {
                    new { Name = "Goal", CueIn = 10000000, CueOut = 50000000, Keywords = new[] { new[] { "Action", "Goal" } } },
                    new { Name = "Corner", CueIn = 60000000, CueOut = 90000000, Keywords = new[] { new[] { "Action", "Corner" } } },
                } } },
            }, "matchId");
            // The stand-in numbers the match, then its scene, then the scene's segments.
            await m_backEnd.AdminAsync("playlists", new { ChannelId = channel, Name = name, Items = new[] { new { Name = "Corner", SegmentId = match + 3 }, new { Name = "Goal", SegmentId = match + 2 } } }, "playlistId");
            return (channel, clip);
        }

        /// <summary>The playlists' names as the screen's rows show them, top first.</summary>
        private static string[] Names(Renmevik.Host.AppHost host)
        {
            return host.Execute("tree").Split('\n').Where(l => l.Contains("#name \"")).Select(l => l.Substring(l.IndexOf('"') + 1).TrimEnd('"')).ToArray();
        }

        /// <summary>The names listed of the playlists the first test made (the channels other tests share list theirs too).</summary>
        private static async Task<string[]> ListedAsync(PlaylistPresenterItemListerViewModel lister, Action action)
        {
            action();
            // The list is read once the load has answered (the sort's own load may have answered
            // before the action, which then loads nothing again) and has settled.
            var end = DateTime.UtcNow.AddSeconds(10);
            while (lister.PresenterItemList == null || lister.IsRetrievingData)
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException();
                await Task.Delay(50);
            }
            await Task.Delay(300);
            return lister.PresenterItemList.Select(p => p.Name).Where(n => n == "All goals" || n == "Best of").ToArray();
        }
    }
}
