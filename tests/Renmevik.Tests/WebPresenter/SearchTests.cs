/*
 * Checks the remote presenter's search paths end to end against the shared back-end fixture. Each
 * test signs in a fresh account through SignInWithMatchAsync, which seeds a match whose segments
 * answer the text "goal", and then drives a retriever, a smart playlist or a view model and checks
 * what its events deliver. GrowAsync and ListAsync turn those event callbacks into awaitable tasks
 * limited by Timeout. Search builds the segment-only text filter that the segment retriever and
 * the smart playlists share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebPresenter;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Xunit;
using MobilePresenterData = Renmevik.Model.RemotePresenter.MobilePresenterData;
using RemotePresenterItemFactory = Renmevik.Model.RemotePresenter.PresenterItemFactory;

namespace Renmevik.Tests.WebPresenter
{
    /// <summary>
    /// The remote presenter context as the application builds it, over the back-end stand-in: a
    /// channel's segment search, the user's playlists, smart playlists grown page by page, the
    /// user's subscriptions.
    /// </summary>
    [Collection("BackEnd")]
    public class SearchTests
    {
        /// <summary>
        /// Limits every wait on an event-completed task. If an event never arrives, WaitAsync
        /// throws TimeoutException, so the test fails instead of hanging.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// xUnit supplies this through the "BackEnd" collection fixture, so every test in the
        /// collection uses the same back end.
        /// </summary>
        private readonly BackEndFixture m_backEnd;

        public SearchTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>
        /// A channel sharing a collection with a match of two scenes (a saved playlist's search is
        /// read without the session, as anyone may read a shared channel's); the segments named "Goal ..." are found by the
        /// search "goal" (three of them, in cue order).
        /// </summary>
        private async Task<(long Channel, MobilePresenterData Context)> SignInWithMatchAsync(string userName)
        {
            // The returned id serves as the channel for the collection, the match and the
            // LocationContext below.
            long channel = await m_backEnd.CreateAccountAsync(userName, "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "League", IsPublic = true }, "collectionId");
            // The segments of the first scene are not stored in cue order, and the tests still
            // expect Goal 1 (10), Goal 2 (500), then Goal 3 (40, second scene). Results therefore
            // come ordered by scene and then by cue, and "Foul" is the one segment the search must
            // leave out.
            var scenes = new[]
            {
                new { MediaPath = "http://127.0.0.1/v/1.mp4", CueIn = 0L, CueOut = 900L, Segments = new[] { new { Name = "Goal 2", CueIn = 500L, CueOut = 600L }, new { Name = "Goal 1", CueIn = 10L, CueOut = 90L }, new { Name = "Foul", CueIn = 300L, CueOut = 310L } } },
                new { MediaPath = "http://127.0.0.1/v/2.mp4", CueIn = 0L, CueOut = 800L, Segments = new[] { new { Name = "Goal 3", CueIn = 40L, CueOut = 50L } } },
            };
            await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = "Derby", Date = new DateTime(2026, 5, 1), Scenes = scenes }, "matchId");

            // Requests every configurable part of matches, scenes and segments, so segment items
            // arrive linked to their scene and match, as ParentScene.ParentMatch is read later.
            var configuration = new PresenterItemFactoryConfiguration { MatchConfiguration = PIMatch.Configuration.All, SceneConfiguration = PIScene.Configuration.All, SegmentConfiguration = PISegment.Configuration.All };
            var factory = new RemotePresenterItemFactory(new PresenterItemViewModelFactory(), configuration);
            var context = new MobilePresenterData("en", new[] { "en" }, factory);
            // The factory and the context need each other, and the context can only be built from
            // the factory. The back-reference is therefore set after construction and before any
            // item is made.
            factory.PresenterContext = context;
            // The server must be known before sign-in, because the login goes through this session
            // manager.
            context.SessionManager.Server = m_backEnd.Server.BaseUrl;
            Assert.True(await BackEndFixture.SignInAsync(context.SessionManager, new LoginViewModel(context) { UserName = userName, Password = "pw" }.Login));
            // The segment retriever receives the location manager with every query, so the search
            // is aimed at the new channel.
            context.LocationManager.Init(new LocationContext(channel, 0));
            return (channel, context);
        }

        private static SearchContext Search(string text)
        {
            var searchContext = new SearchContext();
            // ReplaceAllFilter leaves one text filter flagged for segments only. Each call builds
            // a new context, so tests never share filter state.
            searchContext.FilterContext.ReplaceAllFilter(new StringFilter(text, IFilter.FilterSourceFlags.IsSourceSegment));
            return searchContext;
        }

        private static async Task GrowAsync(ISmartPlaylist playlist, Action grow)
        {
            // Continuations run asynchronously, so the awaiting test does not resume on the thread
            // that raised the playlist event.
            var grown = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            PlaylistGrownHandler onGrown = (p, sections, position) => grown.TrySetResult(true);
            // Only the first of Grown or GrowFailed settles the task, because Try* ignores later
            // calls. The message here is what the failure test compares.
            PlaylistGrowFailedHandler onFailed = p => grown.TrySetException(new Exception("grow failed"));
            playlist.Grown += onGrown;
            playlist.GrowFailed += onFailed;
            // The handlers are attached before grow runs, so a grow that completes synchronously
            // is still observed.
            grow();
            await grown.Task.WaitAsync(Timeout);
            // Detaching the handlers lets the same playlist be grown again with a new completion
            // source, without earlier handlers firing too.
            playlist.Grown -= onGrown;
            playlist.GrowFailed -= onFailed;
        }

        private static string[] SectorNames(IPlaylistBase playlist)
        {
            // Single throws unless each section holds exactly one sector, which fails the test on
            // any other shape.
            return playlist.PlaylistSectionList.Select(section => section.PlaylistSectorList.Single().Name).ToArray();
        }

        [Fact]
        public async Task ASegmentSearchIsPagedWithItsCountAndItsSegmentsJoinTheirMatch()
        {
            var (channel, context) = await SignInWithMatchAsync("search-segments@example.org");
            IPresenterItemSegmentListDataRetriever retriever = context.PresenterItemRetrieverFactory.CreatePresenterItemSegmentListDataRetriever(true);
            var count = new TaskCompletionSource<long>(TaskCreationOptions.RunContinuationsAsynchronously);
            var pages = new List<List<IPresenterItemSegment>>();
            var first = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var second = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            retriever.PresenterItemSegmentTotalCountRetrieved += (c, t) => count.TrySetResult(c);
            // The first page settles first, and any later page settles second.
            retriever.PresenterItemSegmentListRetrieved += (list, t) => { pages.Add(list.ToList()); (pages.Count == 1 ? first : second).TrySetResult(true); };
            // An error settles both waits, so it fails whichever one the test is awaiting.
            retriever.PresenterItemSegmentListDataRetrieverError += e => { first.TrySetException(e); second.TrySetException(e); };

            // The range arguments act as inclusive indices: 0 and 1 give Goal 1 and Goal 2, and 2
            // and 2 give only Goal 3.
            retriever.RetrievePresenterItemSegmentTotalCountAndList(context.SessionManager, context.LocationManager, Search("goal"), 0, 1, new QueryToken());
            await first.Task.WaitAsync(Timeout);
            // The count is the total match count (3), not the size of the two-item page.
            Assert.Equal(3, await count.Task.WaitAsync(Timeout));
            retriever.RetrievePresenterItemSegmentList(context.SessionManager, context.LocationManager, Search("goal"), 2, 2, new QueryToken());
            await second.Task.WaitAsync(Timeout);

            Assert.Equal(new[] { "Goal 1", "Goal 2" }, pages[0].Select(s => s.Name));
            Assert.Equal(new[] { "Goal 3" }, pages[1].Select(s => s.Name));
            // Looking up the segment's match in the global cache shows that loading segments also
            // cached their match.
            IPresenterItem match = context.GlobalCacheManager.PresenterDataGlobalCache.FindPresenterItem(pages[0][0].ContentReference.MatchOf());
            Assert.Equal("Derby", match.Name);
        }

        [Fact]
        public async Task TheUserPlaylistsAreListedByKindAndOrderOnePresenterItemEach()
        {
            var (channel, context) = await SignInWithMatchAsync("search-playlists@example.org");
            await m_backEnd.AdminAsync("playlists", new { ChannelId = channel, Name = "Best of", Items = new object[0] }, "playlistId");
            await m_backEnd.AdminAsync("smartplaylists", new { ChannelId = channel, Name = "All goals", Text = "goal" }, "playlistId");
            IPresenterItemPlaylistListDataRetriever retriever = context.PresenterItemRetrieverFactory.CreatePresenterItemPlaylistListDataRetriever();

            var all = await ListAsync(retriever, r => r.RetrieveUserPlaylistList(context.SessionManager, 0, 9, PlaylistSortOrder.Name, null, null, channel));
            var smart = await ListAsync(retriever, r => r.RetrieveUserSmartPlaylistList(context.SessionManager, 0, 9, PlaylistSortOrder.Name, null, null, channel));

            Assert.Equal(2, all.Count);
            // Name order puts "All goals" before "Best of", whatever their kinds.
            Assert.Equal(new[] { "All goals", "Best of" }, all.Playlists.Select(p => p.Name));
            Assert.IsType<PIStaticPlaylist>(all.Playlists[1]);
            // Both queries return the same instance for the smart playlist, so listings share
            // playlist objects instead of building new ones.
            Assert.Same(all.Playlists[0], Assert.Single(smart.Playlists));
        }

        private static async Task<(long Count, IPlaylistBase[] Playlists)> ListAsync(IPresenterItemPlaylistListDataRetriever retriever, Action<IPresenterItemPlaylistListDataRetriever> retrieve)
        {
            var listed = new TaskCompletionSource<(long, IPlaylistBase[])>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The handler gives the playlists before the total, and the tuple swaps them to fit
            // the (Count, Playlists) result.
            PresenterItemPlaylistListRetrievedHandler onListed = (playlists, total, token) => listed.TrySetResult((total, playlists));
            DataAccessorErrorHandler onError = e => listed.TrySetException(e);
            retriever.PresenterItemPlaylistListRetrieved += onListed;
            retriever.PresenterItemPlaylistListError += onError;
            retrieve(retriever);
            var result = await listed.Task.WaitAsync(Timeout);
            retriever.PresenterItemPlaylistListRetrieved -= onListed;
            retriever.PresenterItemPlaylistListError -= onError;
            return result;
        }

        [Fact]
        public async Task ASavedSmartPlaylistFetchesItsSearchThenGrowsAPageAtATimeToItsCount()
        {
            var (channel, context) = await SignInWithMatchAsync("search-smart@example.org");
            await m_backEnd.AdminAsync("smartplaylists", new { ChannelId = channel, Name = "All goals", Text = "goal" }, "playlistId");
            var listed = await ListAsync(context.PresenterItemRetrieverFactory.CreatePresenterItemPlaylistListDataRetriever(),
                r => r.RetrieveUserSmartPlaylistList(context.SessionManager, 0, 9, PlaylistSortOrder.Id, null, null, channel));
            var playlist = (ISmartPlaylist)Assert.Single(listed.Playlists);
            // A page size of 2 is set before the first grow, so the first page holds two of the
            // three matches.
            playlist.ItemsPerPage = 2;
            // An empty playlist has nothing before its start to load.
            Assert.False(playlist.CanGrow(PlaylistGrowPosition.Start));

            // Growing at Current on an empty playlist fetches the first page and sets
            // TotalItemsCount.
            await GrowAsync(playlist, () => playlist.GrowAsync(PlaylistGrowPosition.Current));
            Assert.Equal(new[] { "Goal 1", "Goal 2" }, SectorNames(playlist));
            Assert.Equal(3, playlist.TotalItemsCount);
            // Two of three items are held, so growing at the end is still possible. One more page
            // of up to two then brings it to three of three.
            Assert.True(playlist.CanGrow(PlaylistGrowPosition.End));

            await GrowAsync(playlist, () => playlist.GrowAsync(PlaylistGrowPosition.End));
            Assert.Equal(new[] { "Goal 1", "Goal 2", "Goal 3" }, SectorNames(playlist));
            Assert.False(playlist.CanGrow(PlaylistGrowPosition.End));
            // The indices run 0, 1 and 2 across both pages, so the second page continues the
            // numbering and does not restart it.
            Assert.Equal(new[] { 0, 1, 2 }, playlist.PlaylistSectionList.Select(s => s.PlaylistSectorList.Single().IndexInParentPlaylist));
            Assert.Equal("Derby", ((IPresenterItemSegment)playlist.PlaylistSectionList[2].PlaylistSectorList[0].PresenterItem).ParentScene.ParentMatch.Name);
        }

        [Fact]
        public async Task ASavedSmartPlaylistWhoseSearchTheServerDoesNotGiveFailsItsGrowAndCanGrowAgain()
        {
            // Sign-in still sets up the back end and session. The returned context is not used,
            // because the playlist is built directly.
            await SignInWithMatchAsync("search-smart-gone@example.org");
            // A playlist the server no longer has (deleted since it was listed).
            var playlist = new Renmevik.Model.WebPresenter.PISmartPlaylist(new PlayListBasicInfo { Id = 999999, Name = "Gone", Kind = PlayListBasicInfo.KindEnum.smart });

            // GrowAsync rethrows the exception set by GrowFailed. CanGrow then stays true, so a
            // failed grow leaves the playlist open to another attempt.
            var failed = await Assert.ThrowsAsync<Exception>(() => GrowAsync(playlist, () => playlist.GrowAsync(PlaylistGrowPosition.Current)));
            Assert.Equal("grow failed", failed.Message);
            Assert.True(playlist.CanGrow(PlaylistGrowPosition.Current));
        }

        [Fact]
        public async Task TheUserSubscriptionsAreItsChannelsAndTheCollectionsOthersShare()
        {
            // A second account owns one public and one non-public collection, and only the public
            // one should show as shared.
            long other = await m_backEnd.CreateAccountAsync("search-subs-other@example.org", "pw");
            long shared = await m_backEnd.AdminAsync("collections", new { ChannelId = other, Name = "Open day", IsPublic = true }, "collectionId");
            await m_backEnd.AdminAsync("collections", new { ChannelId = other, Name = "Private" }, "collectionId");
            var (channel, context) = await SignInWithMatchAsync("search-subs@example.org");
            // A subscription end thirty days ahead keeps the user's own channel unexpired for
            // HasExpired below.
            await m_backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100L, CurrentQuotaInMB = 0L }, null);
            var subscriptions = new UserSubscriptionsViewModel(context, new UserSubscriptionsDataRetriever());

            // Activating the view model starts retrieval. The wait polls until retrieval has
            // finished and at least one group exists.
            subscriptions.IsActivated = true;
            Assert.True(await BackEndFixture.WaitForAsync(() => !subscriptions.IsRetrieving && subscriptions.SubscriptionGroups.Length > 0));

            // Groups are keyed by owning channel id. The user's own group holds one channel
            // subscription, and the other group holds a single item, so the private collection is
            // absent.
            ISubscribedContent own = Assert.Single(subscriptions.SubscriptionGroups.Single(g => g.Id == channel).Subscriptions);
            Assert.IsAssignableFrom<ISubscribedChannel>(own);
            Assert.False(own.HasExpired);
            ISubscribedContent open = Assert.Single(subscriptions.SubscriptionGroups.Single(g => g.Id == other).Subscriptions);
            Assert.Equal(shared, Assert.IsAssignableFrom<ISubscribedCollection>(open).Id);
        }

        [Fact]
        public async Task ASearchPlaylistSeededWithTheListedSegmentsGrowsFromWhereTheyEnd()
        {
            var (channel, context) = await SignInWithMatchAsync("search-seeded@example.org");
            IPresenterItemSegmentListDataRetriever retriever = context.PresenterItemRetrieverFactory.CreatePresenterItemSegmentListDataRetriever(false);
            var listed = new TaskCompletionSource<List<IPresenterItem>>(TaskCreationOptions.RunContinuationsAsynchronously);
            retriever.PresenterItemSegmentListRetrieved += (list, t) => listed.TrySetResult(list.Cast<IPresenterItem>().ToList());
            // Indices 0 to 1 give the first two matches, Goal 1 and Goal 2.
            retriever.RetrievePresenterItemSegmentList(context.SessionManager, context.LocationManager, Search("goal"), 0, 1, new QueryToken());
            List<IPresenterItem> firstTwo = await listed.Task.WaitAsync(Timeout);

            ISmartPlaylist playlist = context.GlobalCacheManager.PresenterItemFactory.CreateSegmentSmartPlaylist(channel, 0, Search("goal"), 3, null, true);
            // Seeding the playlist with already listed items raises Grown just as a fetch does, so
            // GrowAsync can await it.
            await GrowAsync(playlist, () => playlist.AddPresenterItems(firstTwo, PlaylistGrowPosition.Current, false, true));
            // The sector holds the same instance that was passed in, so seeded items are kept as
            // given.
            Assert.Same(firstTwo[1], ((IPlaylistSector)playlist.FindPlaylistSectorFromPresenterItem(firstTwo[1])).PresenterItem);
            // Growing at the end fetches only what follows the seeded items, which is Goal 3, with
            // no second copy of the first two.
            await GrowAsync(playlist, () => playlist.GrowAsync(PlaylistGrowPosition.End));

            Assert.Equal(new[] { "Goal 1", "Goal 2", "Goal 3" }, SectorNames(playlist));
            // With all three matches held, the playlist reports that it cannot grow any further.
            Assert.False(playlist.IsGrowable);
        }
    }
}
