/*
 * Exercises the web service client's content calls against the back end: reading a private match,
 * editing one, listing scenes and segments, favourites, and channel status. Accounts, collections
 * and matches are created through the back end's admin calls, and each account is signed in to get
 * its security token. Every call is an event-based Async method that one of the two CallAsync
 * helpers turns into an awaitable task. Owner and other tokens are used side by side, so each test
 * shows what a non-owner may and may not do.
 */
using System;
using System.Threading.Tasks;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Session
{
    [Collection("BackEnd")]
    public class ContentTests
    {
        private readonly BackEndFixture m_backEnd;

        public ContentTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>Runs a web service call and gives its result (or throws its error).</summary>
        private static async Task<T> CallAsync<T>(Action<EventHandler<AsyncCompletedEventArgs<T>>> subscribe, Action start)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // An error completes the task as faulted, so awaiting it rethrows; this is how
            // ThrowsAsync below sees a refused call.
            subscribe((s, e) => { if (e.Error != null) done.TrySetException(e.Error); else done.TrySetResult(e.Result); });
            start();
            // Ten seconds without an answer fail the call with a TimeoutException.
            return await done.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }

        private async Task<string> SignInAsync(string userName)
        {
            TestSessionContext session = m_backEnd.CreateSession();
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = userName, Password = "pw" }.Login));
            return session.SessionManager.SecurityToken;
        }

        [Fact]
        public async Task APrivateMatchIsReadByItsOwnerOnly()
        {
            long channel = await m_backEnd.CreateAccountAsync("kim@example.org", "pw");
            await m_backEnd.CreateAccountAsync("lou@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Season" }, "collectionId");
            // The match is created with one attached file, which the owner later lists back by its
            // original name.
            long match = await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = "Final", AttachedFiles = new[] { new { DirectUrl = "http://127.0.0.1/f/1", OriginalFilename = "plan.pdf" } } }, "matchId");
            string owner = await SignInAsync("kim@example.org");
            string other = await SignInAsync("lou@example.org");
            var client = WebServiceClient.Create();

            MatchBasic info = await CallAsync<MatchBasic>(h => client.GetMatchInfoCompleted += h, () => client.GetMatchInfoAsync(channel, collection, match, owner));
            Assert.Equal("Final", info.Name);
            DownloadFileInfo[] files = await CallAsync<DownloadFileInfo[]>(h => client.GetAttachedFileListCompleted += h, () => client.GetAttachedFileListAsync(channel, collection, match, owner, false));
            Assert.Equal("plan.pdf", Assert.Single(files).OriginalFilename);

            // The other account may not read the private match: the info call fails, and
            // CheckContentAccess reports only that the content exists, without the read right the
            // owner gets.
            await Assert.ThrowsAsync<WebServiceClientResultException>(() => CallAsync<MatchBasic>(h => client.GetMatchInfoCompleted += h, () => client.GetMatchInfoAsync(channel, collection, match, other)));
            var reference = new DCPReference(channel, collection, match);
            Assert.Equal(ContentAccessFlags.CONTENT_EXISTS, await CallAsync<ContentAccessFlags>(h => client.CheckContentAccessCompleted += h, () => client.CheckContentAccessAsync(reference, other)));
            Assert.Equal(ContentAccessFlags.CONTENT_EXISTS | ContentAccessFlags.HAS_READ_ACCESS_RIGHT, await CallAsync<ContentAccessFlags>(h => client.CheckContentAccessCompleted += h, () => client.CheckContentAccessAsync(reference, owner)));
        }

        /// <summary>Runs a web service call without a result; gives its error, or null.</summary>
        private static async Task<Exception> CallAsync(Action<EventHandler<System.ComponentModel.AsyncCompletedEventArgs>> subscribe, Action start)
        {
            // Unlike the generic helper, this one returns the error as the result instead of
            // faulting, so a refused call is checked with IsType and a successful one with Null.
            var done = new TaskCompletionSource<Exception>(TaskCreationOptions.RunContinuationsAsynchronously);
            subscribe((s, e) => done.TrySetResult(e.Error));
            start();
            return await done.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }

        [Fact]
        public async Task OnlyTheChannelOwnerEditsAMatch()
        {
            long channel = await m_backEnd.CreateAccountAsync("oli@example.org", "pw");
            await m_backEnd.CreateAccountAsync("pat@example.org", "pw");
            // The collection is public, so the other account can read the match; the test only
            // checks who may change it.
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Shared", IsPublic = true }, "collectionId");
            long match = await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = "Draft" }, "matchId");
            string owner = await SignInAsync("oli@example.org");
            string other = await SignInAsync("pat@example.org");
            var client = WebServiceClient.Create();
            // Builds the edit context for a token, so the same match can be targeted once as the
            // other account and once as the owner.
            Func<string, EditionContext> context = token => new EditionContext { SecurityToken = token, ChannelId = channel, CollectionId = collection, MatchId = match };

            // The non-owner's rename is refused; the owner's rename to Final is what the other
            // account reads back below.
            Assert.IsType<WebServiceClientResultException>(await CallAsync(h => client.ModifyMatchInfoCompleted += h, () => client.ModifyMatchInfoAsync(context(other), "Taken", null)));
            Assert.Null(await CallAsync(h => client.ModifyMatchInfoCompleted += h, () => client.ModifyMatchInfoAsync(context(owner), "Final", "Cup final")));
            Assert.Null(await CallAsync(h => client.PromoteMatchCompleted += h, () => client.PromoteMatchAsync(context(owner), match, true)));
            // The returned attachment supplies the DirectUrl and original name that are used later
            // to delete it.
            Renmevik.Library.Base.DownloadFileInfo file = await CallAsync<Renmevik.Library.Base.DownloadFileInfo>(h => client.AddAttachmentCompleted += h, () => client.AddAttachmentAsync(context(owner), "f-1.pdf", "plan.pdf"));

            MatchBasic info = await CallAsync<MatchBasic>(h => client.GetMatchInfoCompleted += h, () => client.GetMatchInfoAsync(channel, collection, match, other));
            Assert.Equal("Final", info.Name);
            // The owner's one added attachment shows up in the info the other account reads.
            Assert.Equal(1, info.AttachmentCount);
            // After promotion, the collection's promoted list as seen by the other account holds
            // exactly this match.
            Assert.Equal(new[] { match }, await CallAsync<long[]>(h => client.GetPromoMatchesListInCollectionCompleted += h, () => client.GetPromoMatchesListInCollectionAsync(channel, collection, other)));
            Assert.Null(await CallAsync(h => client.DeleteAttachmentCompleted += h, () => client.DeleteAttachmentAsync(context(owner), file.DirectUrl, file.OriginalFilename)));
            // After the deletion the owner's attached file list is empty.
            Assert.Empty(await CallAsync<Renmevik.Library.Base.DownloadFileInfo[]>(h => client.GetAttachedFileListCompleted += h, () => client.GetAttachedFileListAsync(channel, collection, match, owner, false)));
        }

        [Fact]
        public async Task AMatchGivesItsScenesAndSegmentsToThoseWhoMayReadIt()
        {
            long channel = await m_backEnd.CreateAccountAsync("rob@example.org", "pw");
            await m_backEnd.CreateAccountAsync("sue@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Training" }, "collectionId");
            // Two scenes: the first holds a Goal segment and a Note annotation, the second holds a
            // Save segment.
            var scenes = new[]
            {
                new { MediaPath = "a.mp4", CueIn = 0, CueOut = 600, Segments = new[] { new { Name = "Goal", CueIn = 10, CueOut = 20, IsAnnotation = false }, new { Name = "Note", CueIn = 30, CueOut = 31, IsAnnotation = true } } },
                new { MediaPath = "b.mp4", CueIn = 0, CueOut = 300, Segments = new[] { new { Name = "Save", CueIn = 40, CueOut = 50, IsAnnotation = false } } },
            };
            long match = await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = "Drill", Scenes = scenes }, "matchId");
            string owner = await SignInAsync("rob@example.org");
            string other = await SignInAsync("sue@example.org");
            var client = WebServiceClient.Create();

            SceneBasic[] sceneList = await CallAsync<SceneBasic[]>(h => client.GetSceneInfoListCompleted += h, () => client.GetSceneInfoListAsync(collection, match, owner));
            Assert.Equal(new[] { "a.mp4", "b.mp4" }, Array.ConvertAll(sceneList, s => s.MediaPath));
            // Called with true, the list must hold Goal and Save in scene order but not the Note
            // annotation.
            SegmentBasic[] segments = await CallAsync<SegmentBasic[]>(h => client.GetSegmentInfoListCompleted += h, () => client.GetSegmentInfoListAsync(collection, match, true, owner));
            Assert.Equal(new[] { "Goal", "Save" }, Array.ConvertAll(segments, s => s.Name));
            // Save belongs to the second scene, so its SceneId must be that scene's id.
            Assert.Equal(sceneList[1].Id, segments[1].SceneId);

            long[] segmentIds = Array.ConvertAll(segments, s => s.Id);
            Assert.Equal(2, (await CallAsync<SegmentBasic[]>(h => client.GetSegmentsInfoListCompleted += h, () => client.GetSegmentsInfoListAsync(segmentIds, owner))).Length);
            // Given the same ids, the other account gets an empty list rather than an error, since
            // the collection is not public.
            Assert.Empty(await CallAsync<SegmentBasic[]>(h => client.GetSegmentsInfoListCompleted += h, () => client.GetSegmentsInfoListAsync(segmentIds, other)));
        }

        [Fact]
        public async Task FavoritesAreAddedListedAndRemoved()
        {
            long channel = await m_backEnd.CreateAccountAsync("max@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Public", IsPublic = true }, "collectionId");
            long match = await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = "Derby" }, "matchId");
            string token = await SignInAsync("max@example.org");
            var client = WebServiceClient.Create();
            // The add call gives no result, so its error is stored as the result and null means
            // the favourite was added.
            var added = new TaskCompletionSource<Exception>();
            client.AddMatchToFavoriteCompleted += (s, e) => added.TrySetResult(e.Error);
            client.AddMatchToFavoriteAsync(channel, collection, match, token);
            Assert.Null(await added.Task.WaitAsync(TimeSpan.FromSeconds(10)));

            Assert.True(await CallAsync<bool>(h => client.IsMatchFavoriteCompleted += h, () => client.IsMatchFavoriteAsync(channel, collection, match, token)));
            // The favourite list holds one reference, pointing at the match just added.
            DCPReference favorite = Assert.Single(await CallAsync<DCPReference[]>(h => client.GetFavoriteMatchListCompleted += h, () => client.GetFavoriteMatchListAsync(token)));
            Assert.Equal(match, favorite.MatchId);

            var removed = new TaskCompletionSource<Exception>();
            client.RemoveMatchFromFavoriteCompleted += (s, e) => removed.TrySetResult(e.Error);
            client.RemoveMatchFromFavoriteAsync(channel, collection, match, token);
            Assert.Null(await removed.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            // After removal the favourite count drops back to 0.
            Assert.Equal(0, await CallAsync<int>(h => client.CountFavoriteMatchCompleted += h, () => client.CountFavoriteMatchAsync(token)));
        }

        [Fact]
        public async Task AChannelWithoutASubscriptionIsExpiredAndAFullOneIsOverQuota()
        {
            long channel = await m_backEnd.CreateAccountAsync("ned@example.org", "pw");
            string token = await SignInAsync("ned@example.org");
            var client = WebServiceClient.Create();

            // A new account's channel has no subscription yet, so it reports Expired and cannot
            // synchronize.
            ChannelStatus status = await CallAsync<ChannelStatus>(h => client.GetChannelStatusCompleted += h, () => client.GetChannelStatusAsync(channel, token));
            Assert.Equal(ChannelStatusStateEnum.Expired, status.State);
            Assert.False(status.CanSynchronize);

            // With a subscription ending in 30 days and 10 of 100 MB used, the channel is Valid
            // and may synchronize.
            await m_backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100, CurrentQuotaInMB = 10 }, "channelId");
            status = await CallAsync<ChannelStatus>(h => client.GetChannelStatusCompleted += h, () => client.GetChannelStatusAsync(channel, token));
            Assert.Equal(ChannelStatusStateEnum.Valid, status.State);
            Assert.True(status.CanSynchronize);

            // Using all 100 MB of the quota turns the state to QuotaUploadExceeded.
            await m_backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100, CurrentQuotaInMB = 100 }, "channelId");
            status = await CallAsync<ChannelStatus>(h => client.GetChannelStatusCompleted += h, () => client.GetChannelStatusAsync(channel, token));
            Assert.Equal(ChannelStatusStateEnum.QuotaUploadExceeded, status.State);
        }
    }
}
