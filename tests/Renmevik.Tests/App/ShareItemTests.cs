/*
 * Checks that the share menu's item gives the match's owner a link and gives another signed-in
 * user nothing. ShareAsync signs a fresh session in and builds a presenter context with a library
 * data retriever factory. It wires a LocalShareItem to the factory's share-URL retriever, and a
 * PropertyChanged handler completes a TaskCompletionSource once the status settles. The test seeds
 * a channel, collection and match through the fixture's admin calls, then runs ShareAsync once per
 * user and inspects the item in a callback after the wait.
 */
using System;
using System.Threading.Tasks;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebPresenter;
using Renmevik.Tests.Session;
using Renmevik.Tests.WebPresenter;
using Renmevik.ViewModel.Publisher;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The share code of a server match (the organizer's share menu) from the back-end stand-in.
    /// </summary>
    [Collection("BackEnd")]
    public class ShareItemTests
    {
        private readonly BackEndFixture m_backEnd;

        public ShareItemTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        private async Task<State> ShareAsync(string userName, DCPReference content, Action<ILocalShareItem> check)
        {
            TestSessionContext session = m_backEnd.CreateSession();
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = userName, Password = "pw" }.Login));
            var context = new WebPresenterContext(session.SessionManager) { LibraryDataRetrieverFactory = new LibraryDataRetrieverFactory() };
            var item = new LocalShareItem(context.SessionManager, context.LibraryDataRetrieverFactory.CreateShareUrlDataRetriever());
            // RunContinuationsAsynchronously keeps the awaiting test from resuming inside the
            // PropertyChanged handler that sets the result.
            var done = new TaskCompletionSource<State>(TaskCreationOptions.RunContinuationsAsynchronously);
            item.PropertyChanged += (s, e) =>
            {
                // A HasShareCode status alone does not end the wait: the code must also be set, so
                // the callback can read it. Failed and NotPermitted end the wait at once, and
                // TrySetResult ignores any later change.
                if (item.Status == State.Failed || item.Status == State.NotPermitted || (item.Status == State.HasShareCode && item.ShareCode != null))
                    done.TrySetResult(item.Status);
            };

            // Assigned only after the handler is attached, so a status reached during this
            // assignment is still seen.
            item.PresenterItem = context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(content);

            // WaitAsync throws a TimeoutException, failing the test, if no settled status arrives
            // within ten seconds.
            State state = await done.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // The callback runs after the wait, so it sees the item in the state that ended it.
            check(item);
            return state;
        }

        [Fact]
        public async Task TheOwnerGetsALinkThatInvitesToTheMatchAndAnotherUserGetsNone()
        {
            long channel = await m_backEnd.CreateAccountAsync("share-owner@example.org", "pw");
            await m_backEnd.CreateAccountAsync("share-other@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Private" }, "collectionId");
            long match = await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = "Final", Date = new DateTime(2026, 5, 1) }, "matchId");
            var content = new DCPReference(channel, collection, match);

            Assert.Equal(State.HasShareCode, await ShareAsync("share-owner@example.org", content, item =>
            {
                var parser = new WebLinkParser(item.ShareCode);
                // The share code parses as a limited-access request for the match's collection,
                // not for the match itself, and is flagged as one the apps must handle.
                Assert.Equal(collection, parser.GetLimitedAccessRequest().CollectionId);
                Assert.True(parser.MustBeHandledByApps);
            }));
            // The second account ends in Failed rather than NotPermitted, and its item holds no
            // code.
            Assert.Equal(State.Failed, await ShareAsync("share-other@example.org", content, item => Assert.Null(item.ShareCode)));
        }
    }
}
