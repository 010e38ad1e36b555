/*
 * Creates a channel with a collection of three matches on the back-end fixture, signs in, and
 * sends two edits through the match list data updater. The first edit removes match A from the
 * collection, and the second deletes match B from the pool. Each edit reports its result through
 * an event, so the test waits on a TaskCompletionSource that the handler completes, with a 10 s
 * limit. Finally it reads the server's own content to show that only C remains in the collection
 * and B is gone entirely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebPresenter;
using Renmevik.Tests.Session;
using Renmevik.Tests.WebPresenter;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Organizer
{
    /// <summary>The organizer's match list edits sent to the back-end stand-in.</summary>
    [Collection("BackEnd")]
    public class MatchListUpdaterTests
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        private readonly BackEndFixture m_backEnd;

        public MatchListUpdaterTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public async Task MatchesAreTakenOutOfTheirCollectionOrDeletedFromThePool()
        {
            long channel = await m_backEnd.CreateAccountAsync("web-upd@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Cup" }, "collectionId");
            var ids = new List<long>();
            foreach (string name in new[] { "A", "B", "C" })
                ids.Add(await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = name, Date = new DateTime(2026, 5, 1) }, "matchId"));
            TestSessionContext session = m_backEnd.CreateSession();
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = "web-upd@example.org", Password = "pw" }.Login));
            var context = new WebPresenterContext(session.SessionManager);
            var cache = context.WebCacheManager.CommonPresenterDataGlobalCache;
            // Builds the cache item for a match from its channel, collection and id.
            Func<long, IPresenterItemMatch> match = id => (IPresenterItemMatch)cache.FindOrCreatePresenterItem(new DCPReference(channel, collection, id));
            IPresenterItemMatchListDataUpdater updater = new DataUpdaterFactory(cache).CreatePresenterItemMatchListDataUpdater();
            // Carries the signed-in token and the channel and collection the edits apply to.
            var edition = new EditionContext { SecurityToken = session.SessionManager.SecurityToken, ChannelId = channel, CollectionId = collection };

            // A match is in one collection: taken out of it, it is an orphan.
            var removed = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Joins the removed ids and the orphan ids around a slash, so one string compares both
            // lists.
            updater.PresenterItemMatchListRemovedFromCollection += (list, orphans, token) => removed.TrySetResult(string.Join(",", list.Select(m => m.Id)) + "/" + string.Join(",", orphans.Select(m => m.Id)));
            updater.RemoveMatchesFromCollection(edition, new[] { match(ids[0]) }, null);
            // With one match removed, the expected string is its id on both sides of the slash.
            Assert.Equal(ids[0] + "/" + ids[0], await removed.Task.WaitAsync(Timeout));

            var deleted = new TaskCompletionSource<long[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            // notDeleted is ignored; only the deleted ids are compared.
            updater.PresenterItemMatchListDeletedFromPool += (list, notDeleted, token) => deleted.TrySetResult(list.Select(m => m.Id).ToArray());
            updater.DeleteMatchesFromPool(edition, new[] { match(ids[1]) }, null);
            Assert.Equal(new[] { ids[1] }, await deleted.Task.WaitAsync(Timeout));

            // The server still holds match C in the collection, and match B has left the pool
            // altogether.
            Assert.Equal(new[] { ids[2] }, m_backEnd.Server.Content.MatchesOf(collection).Select(m => m.Id));
            Assert.Null(m_backEnd.Server.Content.FindMatch(ids[1]));
        }
    }
}
