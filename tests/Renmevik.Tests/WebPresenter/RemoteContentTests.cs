/*
 * Integration tests of the web presenter model against the back-end fixture shared by the BackEnd
 * collection. Each test creates its own account, a collection and some matches through admin
 * calls, then signs in to get a WebPresenterContext. It reads through retrievers built on the
 * context's global cache, or through the cache itself, and checks the results, some of them
 * against the web service. Answers arrive as events, so the helpers turn each one into a
 * TaskCompletionSource, await it with a ten-second limit and detach their handlers afterwards. A
 * distinct e-mail per test keeps the accounts, and so their data, apart in the shared back end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebPresenter;
using Renmevik.Model.WebSession;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.WebPresenter
{
    /// <summary>
    /// The web presenter over the back-end stand-in: match lists, a match with its scenes and
    /// segments, edits sent back.
    /// </summary>
    [Collection("BackEnd")]
    public class RemoteContentTests
    {
        /// <summary>
        /// Bounds every wait on a callback, so a lost answer fails the test instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        private readonly BackEndFixture m_backEnd;

        public RemoteContentTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>
        /// Takes a fresh session from the fixture and logs in through the login view model, using
        /// the password the accounts here are created with. It asserts that the sign-in succeeded
        /// before wrapping the session manager.
        /// </summary>
        private async Task<WebPresenterContext> SignInAsync(string userName)
        {
            TestSessionContext session = m_backEnd.CreateSession();
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = userName, Password = "pw" }.Login));
            return new WebPresenterContext(session.SessionManager);
        }

        private Task<long> AddMatchAsync(long channel, long collection, string name, int day, object scenes = null)
        {
            // day sets the day of the month in the match date, so a higher day means a later
            // match. The match list test relies on this, since it expects the latest match first.
            return m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = name, Date = new DateTime(2026, 3, day), Scenes = scenes }, "matchId");
        }

        /// <summary>Marks the matches as the user's favourites, in that order.</summary>
        private static async Task MarkFavoritesAsync(WebPresenterContext context, long channel, long collection, params long[] matches)
        {
            // Marks one match at a time and waits for each completion before the next, so the
            // server gets them in the given order. The handler is removed after each call so that
            // one completion cannot settle the next match's source, and a failed call makes the
            // assert fail.
            var client = WebServiceClient.Create();
            foreach (long match in matches)
            {
                var marked = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                EventHandler<AsyncCompletedEventArgs> onMarked = (s, e) => marked.TrySetResult(e.Error == null);
                client.AddMatchToFavoriteCompleted += onMarked;
                client.AddMatchToFavoriteAsync(channel, collection, match, context.SessionManager.SecurityToken);
                Assert.True(await marked.Task.WaitAsync(Timeout));
                client.AddMatchToFavoriteCompleted -= onMarked;
            }
        }

        [Fact]
        public async Task TheFavoriteMatchesOfTheUserAreListedInTheOrderTheyWereMarked()
        {
            long channel = await m_backEnd.CreateAccountAsync("web-fav@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Friendlies" }, "collectionId");
            long first = await AddMatchAsync(channel, collection, "Away", 1);
            await AddMatchAsync(channel, collection, "Home", 2);
            long third = await AddMatchAsync(channel, collection, "Cup", 3);
            WebPresenterContext context = await SignInAsync("web-fav@example.org");
            // Third is marked before first, and Home is never marked, so there are two favourites,
            // listed Cup then Away.
            await MarkFavoritesAsync(context, channel, collection, third, first);
            var retriever = new FavoriteMatchListDataRetriever(context.GlobalCacheManager.PresenterDataGlobalCache);

            // 0 to 1 asks for the first two entries, because the end of the range is inclusive, as
            // the paging tests below also show.
            var favorites = await RetrieveAsync(retriever, context, 0, 1);

            Assert.Equal(2, favorites.Count);
            Assert.Equal(new[] { "Cup", "Away" }, favorites.Matches.Select(m => m.Name));
        }

        /// <summary>Signs in a new account whose favourites are Away and Home, marked in that order, and gives its favourites retriever.</summary>
        private async Task<(WebPresenterContext Context, FavoriteMatchListDataRetriever Retriever)> AwayAndHomeMarkedFavoriteAsync(string email)
        {
            long channel = await m_backEnd.CreateAccountAsync(email, "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Friendlies" }, "collectionId");
            long first = await AddMatchAsync(channel, collection, "Away", 1);
            long second = await AddMatchAsync(channel, collection, "Home", 2);
            WebPresenterContext context = await SignInAsync(email);
            await MarkFavoritesAsync(context, channel, collection, first, second);
            var retriever = new FavoriteMatchListDataRetriever(context.GlobalCacheManager.PresenterDataGlobalCache);
            return (context, retriever);
        }

        [Fact]
        public async Task TheFavoriteMatchesAskedForAgainAreServedWholeFromTheCache()
        {
            var (context, retriever) = await AwayAndHomeMarkedFavoriteAsync("web-fav-again@example.org");
            // The first call fetches from the server and fills the cache.
            await RetrieveAsync(retriever, context, 0, 1);

            // The count is known now: the page is answered again, with both of its matches.
            var again = await RetrieveAsync(retriever, context, 0, 1);

            Assert.Equal(2, again.Count);
            Assert.Equal(new[] { "Away", "Home" }, again.Matches.Select(m => m.Name));
        }

        [Fact]
        public async Task TheNextPageOfFavoriteMatchesHoldsOnlyItsOwnMatches()
        {
            var (context, retriever) = await AwayAndHomeMarkedFavoriteAsync("web-fav-next@example.org");
            // 0 to 0 asks for one entry, the first favourite only.
            Assert.Equal(new[] { "Away" }, (await RetrieveAsync(retriever, context, 0, 0)).Matches.Select(m => m.Name));

            // 1 to 1 is the second entry alone, so matches already cached from the first page must
            // not show up in it.
            var next = await RetrieveAsync(retriever, context, 1, 1);

            Assert.Equal(new[] { "Home" }, next.Matches.Select(m => m.Name));
        }

        /// <summary>Asks a match list retriever for a range (and the count) and waits for the answer.</summary>
        private static async Task<(long Count, List<IPresenterItemMatch> Matches)> RetrieveAsync(IPresenterItemMatchListDataRetriever retriever, WebPresenterContext context, long start, long end)
        {
            // The handlers are attached before the request, so a fast answer is not missed.
            // RunContinuationsAsynchronously keeps the awaiting code off the thread that raises
            // the event, and an error from the retriever fails the list task.
            var token = new QueryToken();
            var count = new TaskCompletionSource<long>(TaskCreationOptions.RunContinuationsAsynchronously);
            var list = new TaskCompletionSource<List<IPresenterItemMatch>>(TaskCreationOptions.RunContinuationsAsynchronously);
            PresenterItemMatchTotalCountRetrievedHandler onCount = (c, t) => count.TrySetResult(c);
            PresenterItemMatchListRetrievedHandler onList = (l, t) => list.TrySetResult(l.ToList());
            DataAccessorErrorHandler onError = e => list.TrySetException(e);
            retriever.PresenterItemMatchListDataRetrieverError += onError;
            retriever.PresenterItemMatchTotalCountRetrieved += onCount;
            retriever.PresenterItemMatchListRetrieved += onList;
            retriever.RetrievePresenterItemMatchTotalCountAndList(context.SessionManager, context.LocationManager, new SearchContext(), start, end, token, Document.KindEnum.Match);
            // The count is awaited first, then the list, each with its own time limit. The
            // handlers come off afterwards so that the next call on the same retriever does not
            // fire into these completed sources.
            var result = (await count.Task.WaitAsync(Timeout), await list.Task.WaitAsync(Timeout));
            retriever.PresenterItemMatchTotalCountRetrieved -= onCount;
            retriever.PresenterItemMatchListRetrieved -= onList;
            retriever.PresenterItemMatchListDataRetrieverError -= onError;
            return result;
        }

        [Fact]
        public async Task AMatchListIsPagedFromTheServerAndServedFromItsCacheAfterwards()
        {
            long channel = await m_backEnd.CreateAccountAsync("web-list@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Season" }, "collectionId");
            for (int day = 1; day <= 5; day++)
                await AddMatchAsync(channel, collection, "M" + day, day);
            WebPresenterContext context = await SignInAsync("web-list@example.org");
            // Points the location manager, which is passed with each request, at this channel and
            // collection before the first match list is asked for.
            context.LocationManager.Init(new LocationContext(channel, collection));
            var retriever = new MatchListDataRetriever(context.GlobalCacheManager.PresenterDataGlobalCache);

            // Five matches, latest first: entries 0 to 1 are M5 and M4, and entries 2 to 3 are M3
            // and M2.
            var first = await RetrieveAsync(retriever, context, 0, 1);
            Assert.Equal(5, first.Count);
            Assert.Equal(new[] { "M5", "M4" }, first.Matches.Select(m => m.Name));
            Assert.Equal(new[] { "M3", "M2" }, (await RetrieveAsync(retriever, context, 2, 3)).Matches.Select(m => m.Name));

            // A match added on the server: the pages received are served as they were until the cache is cleared.
            await AddMatchAsync(channel, collection, "M6", 6);
            // The count stays 5 and the first entry is the very object given before, so the page
            // came from the cache and M6 is not seen.
            var again = await RetrieveAsync(retriever, context, 0, 1);
            Assert.Equal(5, again.Count);
            Assert.Same(first.Matches[0], again.Matches[0]);
            Assert.Equal(new[] { "M3", "M2" }, (await RetrieveAsync(retriever, context, 2, 3)).Matches.Select(m => m.Name));

            // After ClearCache the server is asked again, so the count becomes 6 and M6 leads. M5,
            // now second, is still the same object, so clearing the list cache does not rebuild
            // the match items themselves.
            retriever.ClearCache();
            var fresh = await RetrieveAsync(retriever, context, 0, 1);
            Assert.Equal(6, fresh.Count);
            Assert.Equal(new[] { "M6", "M5" }, fresh.Matches.Select(m => m.Name));
            Assert.Same(first.Matches[0], fresh.Matches[1]);
        }

        [Fact]
        public async Task ALoadedMatchHasItsScenesAndTheirSegmentsInCueOrder()
        {
            long channel = await m_backEnd.CreateAccountAsync("web-match@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Cup" }, "collectionId");
            // The first scene lists Goal (cue in 500) before Kick-off (cue in 0), so the load must
            // sort segments by cue in. Across its scenes the match holds 2 + 1 = 3 segments.
            var scenes = new[]
            {
                new { MediaPath = "http://127.0.0.1/v/1.mp4", CueIn = 0L, CueOut = 900L, Segments = new[] { new { Name = "Goal", CueIn = 500L, CueOut = 600L }, new { Name = "Kick-off", CueIn = 0L, CueOut = 100L } } },
                new { MediaPath = "http://127.0.0.1/v/2.mp4", CueIn = 0L, CueOut = 800L, Segments = new[] { new { Name = "Save", CueIn = 10L, CueOut = 20L } } },
            };
            long match = await AddMatchAsync(channel, collection, "Final", 9, scenes);
            WebPresenterContext context = await SignInAsync("web-match@example.org");

            var loaded = new TaskCompletionSource<IPresenterItemMatch>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Loading is reported through events, and MatchLoadError fails the wait with its
            // exception.
            context.GlobalCacheManager.MatchLoaded += (m, state) => loaded.TrySetResult(m);
            context.GlobalCacheManager.MatchLoadError += (m, state, e) => loaded.TrySetException(e);
            context.GlobalCacheManager.LoadMatch(new DCPReference(channel, collection, match), null);
            IPresenterItemMatch piMatch = await loaded.Task.WaitAsync(Timeout);

            Assert.Equal("Final", piMatch.Name);
            Assert.Equal(new[] { "http://127.0.0.1/v/1.mp4", "http://127.0.0.1/v/2.mp4" }, piMatch.SceneList.Select(s => s.MediaPath));
            Assert.Equal(new[] { "Kick-off", "Goal" }, piMatch.SceneList[0].SegmentList.Select(s => s.Name));
            // Each segment links back through its scene to the loaded match. The scene found in
            // the global cache by its content reference is the same object as the one in the scene
            // list.
            Assert.Same(piMatch, piMatch.SceneList[1].SegmentList[0].ParentScene.ParentMatch);
            Assert.Equal(3, piMatch.SegmentCount);
            Assert.Same(piMatch.SceneList[1], context.GlobalCacheManager.PresenterDataGlobalCache.FindPresenterItem(piMatch.SceneList[1].ContentReference));
        }

        [Fact]
        public async Task KeywordsAndTheFavoriteFlagOfAMatchAreSentBackToTheServer()
        {
            long channel = await m_backEnd.CreateAccountAsync("web-edit@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "League" }, "collectionId");
            long match = await AddMatchAsync(channel, collection, "Derby", 3);
            WebPresenterContext context = await SignInAsync("web-edit@example.org");
            // FindOrCreatePresenterItem gives the match item without waiting for its properties,
            // so WhenRetrievedAsync waits for each one to be fetched on first read.
            var piMatch = (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(channel, collection, match));

            KeywordList keywords = await WhenRetrievedAsync(piMatch, "KeywordList", () => piMatch.KeywordList);
            keywords.Add(new Keyword(new[] { "Shot", "On target" }));
            // waitFirst runs UpdateDB and then waits for the KeywordList change that follows it.
            // The action returns null only to fit the helper's signature.
            await WhenRetrievedAsync(piMatch, "KeywordList", () => { piMatch.UpdateDB(PresenterItemPropertyEnum.KeywordList); return (object)null; }, waitFirst: true);
            // IsFavorite is set through the PIMatch class and then written back the same way as
            // the keywords.
            var favorite = (Renmevik.Model.WebPresenter.PIMatch)piMatch;
            favorite.IsFavorite = true;
            await WhenRetrievedAsync(piMatch, "IsFavorite", () => { piMatch.UpdateDB(PresenterItemPropertyEnum.IsFavorite); return (object)null; }, waitFirst: true);

            // The server is read back directly through the web service. The match's keyword list
            // must hold one keyword whose first term is Shot, and the user's favourite list must
            // hold just this match.
            var client = WebServiceClient.Create();
            var extended = new TaskCompletionSource<MatchExtended>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.GetMatchExtendedInfoCompleted += (s, e) => { if (e.Error != null) extended.TrySetException(e.Error); else extended.TrySetResult(e.Result); };
            client.GetMatchExtendedInfoAsync(channel, collection, match, context.SessionManager.SecurityToken);
            Assert.Equal("Shot", Assert.Single((await extended.Task.WaitAsync(Timeout)).KeywordList)[0]);
            var favorites = new TaskCompletionSource<DCPReference[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.GetFavoriteMatchListCompleted += (s, e) => favorites.TrySetResult(e.Result);
            client.GetFavoriteMatchListAsync(context.SessionManager.SecurityToken);
            Assert.Equal(match, Assert.Single(await favorites.Task.WaitAsync(Timeout)).MatchId);
        }

        [Fact]
        public async Task AThumbnailPositionSetWithoutASectionLeavesTheMatchThumbnailAsItIs()
        {
            long channel = await m_backEnd.CreateAccountAsync("web-thumb@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "League" }, "collectionId");
            long match = await AddMatchAsync(channel, collection, "Derby", 3);
            WebPresenterContext context = await SignInAsync("web-thumb@example.org");
            var piMatch = (Renmevik.Model.WebPresenter.PIMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(channel, collection, match));
            // The thumbnail is fetched first, so the later comparison is against the value the
            // server gave.
            string thumbnail = await WhenRetrievedAsync(piMatch, "Thumbnail", () => piMatch.Thumbnail);

            // A null section with position 0; the thumbnail must stay as it was read.
            piMatch.SetThumbnailPosition(null, 0);

            Assert.Equal(thumbnail, piMatch.Thumbnail);
        }

        /// <summary>
        /// Reads a value of a presenter item that fetches it on first read: when the first read
        /// gives nothing, waits for the item to tell the property changed and reads it again
        /// (waitFirst: runs the action, then waits for the change).
        /// </summary>
        private static async Task<T> WhenRetrievedAsync<T>(IPresenterItem item, string propertyName, Func<T> read, bool waitFirst = false) where T : class
        {
            var changed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The handler is attached before the first read, so a change raised while reading is
            // not missed. Only the named property settles the source.
            PropertyChangedEventHandler handler = (s, e) => { if (e.PropertyName == propertyName) changed.TrySetResult(true); };
            item.PropertyChanged += handler;
            try
            {
                T value = read();
                if (value != null && !waitFirst)
                    return value;
                await changed.Task.WaitAsync(Timeout);
                // Once the change arrives, the item must hold no error from fetching or saving.
                Assert.Null(((Renmevik.Model.PresenterCommon.PIBase)item).LastError);
                // With waitFirst, the value read before the action is returned, which is null for
                // the actions used here.
                return waitFirst ? value : read();
            }
            finally
            {
                // Removed in finally, so a timeout leaves no handler on the item.
                item.PropertyChanged -= handler;
            }
        }
    }
}
