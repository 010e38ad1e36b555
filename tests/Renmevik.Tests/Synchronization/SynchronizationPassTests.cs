/*
 * Runs the synchronization manager end to end for two devices of one signed-in account against the
 * shared back-end. Each Device has its own library folder, PresenterData, job scheduler and
 * manager, but the library store is the process-wide TxManager.Instance. Use must therefore point
 * that store at a device's folder, account and channel before anything of that device is read or
 * written. The tests change things through presenter items (PICollection, PIMatch), run
 * reconciliation passes, and check the results in the server's Synch store and in the other
 * device's library. SnapshotAsync fetches the server snapshots used at the end to confirm nothing
 * is left to synchronize.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Library.Synchronization;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.Publishing.MediaConversionService;
using Renmevik.Tests.Publishing;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.Synchronization
{
    /// <summary>
    /// Two devices of one account kept in step with the back-end stand-in by the synchronization
    /// manager: what one creates, changes or deletes reaches the back-end, then the other device.
    /// </summary>
    [Collection("BackEnd")]
    public sealed class SynchronizationPassTests : IDisposable
    {
        /// <summary>
        /// One fixture serves every test of the "BackEnd" collection, so each test creates its own
        /// account with a distinct user name.
        /// </summary>
        private readonly BackEndFixture m_backEnd;
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own temporary root,
        /// removed in Dispose.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "renmevik-sync-" + Guid.NewGuid().ToString("N"));

        public SynchronizationPassTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
            // A static setting: the mobile adapter's web service clients go to this server from
            // here on, for every test that runs after it.
            WebServiceClientMobileAdapter.ServerBaseUrl = backEnd.Server.BaseUrl;
        }

        public void Dispose()
        {
            // Guarded because a test can fail before any device folder is created.
            if (Directory.Exists(m_root))
                Directory.Delete(m_root, true);
        }

        /// <summary>A device: its local library (the TxManager store while it is used) and synchronization.</summary>
        private sealed class Device
        {
            public Device(string root, TestSessionContext session, long accountId, long channelId)
            {
                Root = root;
                m_accountId = accountId;
                m_channelId = channelId;
                Directory.CreateDirectory(root);
                // Each device gets its own PresenterData with a LocalLibrarySession, but both
                // share the one signed-in session manager, so they act as one account.
                Context = new PresenterData("en-US", new string[0]) { LibrarySession = new LocalLibrarySession(), SessionManager = session.SessionManager };
                ((MediaManager)Context.MediaManager).MediaRootDirBasePath = root;
                Scheduler = new SynchronizationJobScheduler(Context, session, null);
                // The manager is built on this device's scheduler; SetAvailableOffLineAsync
                // depends on that, calling the manager and waiting for the scheduler's event.
                Manager = new SynchronizationManager(Context, session, null, Scheduler);
            }

            public string Root { get; }
            public PresenterData Context { get; }
            public SynchronizationManager Manager { get; }
            public SynchronizationJobScheduler Scheduler { get; }

            /// <summary>
            /// Repoints the shared TxManager at this device. Collection and Match do not call it,
            /// so they read whichever device called Use last.
            /// </summary>
            public void Use()
            {
                TxManager.Instance.LibraryPath = Root;
                TxManager.Instance.MediaBasePath = Root;
                TxManager.Instance.AccountId = m_accountId;
                TxManager.Instance.PersonalChannelId = m_channelId;
            }

            /// <summary>Runs a reconciliation; true when every job succeeded.</summary>
            public async Task<bool> SynchronizeAsync()
            {
                Use();
                // Stays null if ReconciliationCompleted never fires; null and true both make the
                // method return false, so only a pass reported as neither failed nor cancelled
                // counts.
                bool? failed = null;
                ReconciliationCompletedHandler completed = (failedOrCancelled, time) => failed = failedOrCancelled;
                Manager.ReconciliationCompleted += completed;
                // The handler is attached before the pass starts; WaitAsync gives up after 60
                // seconds with a TimeoutException.
                await Manager.InternalReconciliateAsync().WaitAsync(TimeSpan.FromSeconds(60));
                Manager.ReconciliationCompleted -= completed;
                return failed == false;
            }

            /// <summary>Makes a match available off line or not; true when its job succeeded.</summary>
            public async Task<bool> SetAvailableOffLineAsync(IPresenterItemMatch match, bool available)
            {
                Use();
                var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                // withErrors is inverted so the task's result reads as success.
                SynchronizationSessionCompletedHandler completed = (sessionId, withErrors) => done.TrySetResult(!withErrors);
                Scheduler.SynchronizationSessionCompleted += completed;
                Manager.SetAvailableOffLine(match, available);
                bool result = await done.Task.WaitAsync(TimeSpan.FromSeconds(30));
                Scheduler.SynchronizationSessionCompleted -= completed;
                return result;
            }

            public PresenterItemFactory Factory
            {
                get { return (PresenterItemFactory)Context.GlobalCacheManager.PresenterItemFactory; }
            }

            /// <summary>A new collection of the device, as the collections screen makes it.</summary>
            public PICollection NewCollection(string name)
            {
                Use();
                // Use above matters here: the collection and its UpdateDB write go to the library
                // TxManager currently points at.
                var collection = (PICollection)Factory.CreateCollection(false);
                collection.Name = name;
                collection.UpdateDB(PresenterItemPropertyEnum.Name);
                return collection;
            }

            public LocalCollectionRecord Collection(string name)
            {
                // Gives null when no collection has the name; SingleOrDefault throws if two share
                // it.
                return TxManager.Instance.LoadCollections().SingleOrDefault(c => c.Name == name);
            }

            public Document Match(string name)
            {
                bool mediaAreLocal;
                // Loads every match of the library to compare names; the mediaAreLocal output is
                // ignored. Gives null when no match has the name.
                return TxManager.Instance.GetMatchIds().Select(id => TxManager.Instance.LoadMatch(id, out mediaAreLocal)).SingleOrDefault(d => d.Name == name);
            }

            private readonly long m_accountId;
            private readonly long m_channelId;
        }

        [Fact]
        public async Task WhatOneDeviceCreatesChangesAndDeletesReachesTheOther()
        {
            long channelId = await m_backEnd.CreateAccountAsync("sync@example.org", "secret-1");
            TestSessionContext session = await SignedInSession.CreateAsync(m_backEnd, "sync@example.org", false);
            // The account id is read from the server's store by the session's token, because
            // Device needs it for TxManager.
            long accountId = m_backEnd.Server.Store.FindBySecurityToken(session.SessionManager.SecurityToken).AccountId;
            var a = new Device(Path.Combine(m_root, "deviceA"), session, accountId, channelId);
            // Both devices use the same session, so they are one account on two library folders.
            var b = new Device(Path.Combine(m_root, "deviceB"), session, accountId, channelId);

            // Device A: a new collection with a new match whose thumbnail and video are files of the
            // device; the video is converted (by the platform's codec) before it is uploaded.
            MediaConversionManager.Instance.VideoComponentFactory = new TestCodec();
            var collection = a.NewCollection("Season");
            var match = (PIMatch)a.Factory.CreateTempMatch(false);
            match.Name = "Final";
            // MediaRootDir is relative: files are written under a.Root joined with it, while the
            // match stores only the relative paths.
            Directory.CreateDirectory(Path.Combine(a.Root, match.Match.MediaRootDir));
            File.WriteAllBytes(Path.Combine(a.Root, match.Match.MediaRootDir, "thumb.jpg"), new byte[] { 1, 2, 3 });
            match.Match.Thumbnail = Path.Combine(match.Match.MediaRootDir, "thumb.jpg");
            // 1000 bytes here against the 500 bytes checked on B tells the converted file from the
            // original.
            File.WriteAllBytes(Path.Combine(a.Root, match.Match.MediaRootDir, "clip.mov"), new byte[1000]);
            match.Match.Medias.Add(new Media { LocalURL = Path.Combine(match.Match.MediaRootDir, "clip.mov"), VideoProperties = new MediaProperties { Width = 1280, Height = 720 } });
            match.UpdateDB(PresenterItemPropertyEnum.Media);
            collection.MatchIds.Add(match.Id);
            // The collection records the match by its local id; UpdateDB with None stores the
            // membership.
            collection.UpdateDB(PresenterItemPropertyEnum.None);
            a.Context.GlobalCacheManager.PresenterDataGlobalCache.AddPresenterItem(collection, false);
            // Registered in A's presenter cache, where later steps look them up by reference.
            a.Context.GlobalCacheManager.PresenterDataGlobalCache.AddPresenterItem(match, false);

            // Created on the back-end (collection first, so the match finds its remote collection).
            Assert.True(await a.SynchronizeAsync());
            long remoteCollectionId = a.Collection("Season").RemoteDBId;
            Document uploaded = a.Match("Final");
            Assert.True(remoteCollectionId > 0);
            Assert.True(uploaded.RemoteDBId > 0);
            Assert.Equal("Season", m_backEnd.Server.Synch.FindCollection(remoteCollectionId).Name);
            // The back-end document lists exactly the one remote collection, so the membership
            // travelled with the match.
            Assert.Equal(new[] { remoteCollectionId }, m_backEnd.Server.Synch.FindDocument(uploaded.RemoteDBId).CollectionIds);

            // Created on device B, the thumbnail and the video's PreviewPD file (the converted
            // video) downloaded into the match's media folder.
            Assert.True(await b.SynchronizeAsync());
            Document downloaded = b.Match("Final");
            // The same remote id ties B's local copy to the one A uploaded.
            Assert.Equal(uploaded.RemoteDBId, downloaded.RemoteDBId);
            Assert.Contains(downloaded.Id, b.Collection("Season").MatchIds);
            // Thumbnail and PreviewPDURL are used by file name only and joined to B's own media
            // folder.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(b.Root, downloaded.MediaRootDir, Path.GetFileName(downloaded.Thumbnail))));
            string video = Path.Combine(b.Root, downloaded.MediaRootDir, Path.GetFileName(downloaded.Medias[0].PreviewPDURL));
            Assert.Equal(500, new FileInfo(video).Length);

            // Made available off line, and no more: the video goes.
            var offline = (PIMatch)b.Context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, downloaded.Id));
            Assert.False(offline.MediaAreLocal);
            // After the download the match's media are not local; the off-line job brings them,
            // and undoing it deletes the video file again.
            Assert.True(await b.SetAvailableOffLineAsync(offline, true));
            Assert.True(offline.MediaAreLocal);
            Assert.True(await b.SetAvailableOffLineAsync(offline, false));
            Assert.False(File.Exists(video));
            Assert.False(offline.MediaAreLocal);

            // Changed on A, while B renames the collection and synchronizes first: A's changes,
            // the collection edited on both sides too, win on the back-end, then reach B.
            a.Use();
            collection.Name = "Season 2026";
            collection.UpdateDB(PresenterItemPropertyEnum.Name);
            Document edited = match.GetMatch();
            edited.CommentDescription = "extra time";
            // Setting ModifiedDate to now makes A's edit newer than what the back-end holds.
            edited.ModifiedDate = DateTime.UtcNow;
            match.UpdateDB(PresenterItemPropertyEnum.Description);
            b.Use();
            var collectionOnB = (PICollection)b.Context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, b.Collection("Season").Id));
            collectionOnB.Name = "Season B";
            collectionOnB.UpdateDB(PresenterItemPropertyEnum.Name);
            // B synchronizes first, so the back-end holds B's name until A's pass below.
            Assert.True(await b.SynchronizeAsync());
            Assert.Equal("Season B", m_backEnd.Server.Synch.FindCollection(remoteCollectionId).Name);
            Assert.True(await a.SynchronizeAsync());
            Assert.Equal("Season 2026", m_backEnd.Server.Synch.FindCollection(remoteCollectionId).Name);
            // B's third pass brings A's collection name and match comment down.
            Assert.True(await b.SynchronizeAsync());
            Assert.NotNull(b.Collection("Season 2026"));
            Assert.Equal("extra time", b.Match("Final").CommentDescription);

            // Deleted on B: deleted on the back-end, then on A.
            b.Use();
            var matchOnB = (PIMatch)b.Context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, downloaded.Id));
            matchOnB.DeleteMatch();
            Assert.True(await b.SynchronizeAsync());
            // The back-end keeps the document with its IsDeleted flag set, so FindDocument still
            // finds it.
            Assert.True(m_backEnd.Server.Synch.FindDocument(uploaded.RemoteDBId).IsDeleted);
            Assert.True(await a.SynchronizeAsync());
            Assert.Null(a.Match("Final"));
            // The collection survives on A with its membership list emptied.
            Assert.Empty(a.Collection("Season 2026").MatchIds);

            // Collection deleted on A: deleted on the back-end, then on B.
            var collectionOnA = (PICollection)a.Context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, collection.Id));
            collectionOnA.DeleteCollection();
            Assert.True(await a.SynchronizeAsync());
            // As with the match, the collection stays on the back-end flagged as deleted.
            Assert.True(m_backEnd.Server.Synch.FindCollection(remoteCollectionId).IsDeleted);
            Assert.True(await b.SynchronizeAsync());
            Assert.Null(b.Collection("Season 2026"));

            // In step: nothing differs any more on either device.
            foreach (Device device in new[] { a, b })
            {
                device.Use();
                // Item types 0 and 1 are checked separately; for each device,
                // EvalLocalFullSynchStatus against the server's current snapshot must list
                // nothing.
                Assert.Empty(device.Context.LibrarySession.EvalLocalFullSynchStatus(accountId, await SnapshotAsync(session, channelId, 0)));
                Assert.Empty(device.Context.LibrarySession.EvalLocalFullSynchStatus(accountId, await SnapshotAsync(session, channelId, 1)));
            }
        }

        [Fact]
        public async Task ASucceededPassAsksForNoSecondPass()
        {
            long channelId = await m_backEnd.CreateAccountAsync("second-pass@example.org", "secret-1");
            TestSessionContext session = await SignedInSession.CreateAsync(m_backEnd, "second-pass@example.org", false);
            var a = new Device(Path.Combine(m_root, "deviceA"), session, m_backEnd.Server.Store.FindBySecurityToken(session.SessionManager.SecurityToken).AccountId, channelId);
            a.NewCollection("Club");
            // The manager works on the current TxManager library, so A is made current before the
            // pass runs.
            a.Use();
            bool? failed = null;
            a.Manager.ReconciliationCompleted += (failedOrCancelled, time) => failed = failedOrCancelled;

            // The pass's own result must be false and its completed event must report neither
            // failure nor cancellation.
            Assert.False(await a.Manager.InternalReconciliateAsync().WaitAsync(TimeSpan.FromSeconds(60)));
            Assert.False(failed);
        }

        [Fact]
        public async Task ACollectionDeletionIsDatedWithTheCollectionSnapshot()
        {
            long channelId = await m_backEnd.CreateAccountAsync("delete-collection@example.org", "secret-1");
            TestSessionContext session = await SignedInSession.CreateAsync(m_backEnd, "delete-collection@example.org", false);
            var a = new Device(Path.Combine(m_root, "deviceA"), session, m_backEnd.Server.Store.FindBySecurityToken(session.SessionManager.SecurityToken).AccountId, channelId);
            var collection = a.NewCollection("Club");
            Assert.True(await a.SynchronizeAsync());
            long remoteCollectionId = a.Collection("Club").RemoteDBId;

            ((PICollection)a.Context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, collection.Id))).DeleteCollection();
            Assert.True(await a.SynchronizeAsync());

            Assert.True(m_backEnd.Server.Synch.FindCollection(remoteCollectionId).IsDeleted);
            // The back-end's deletion time must equal the library session's
            // CollectionSnapshotTimestamp taken in UTC.
            Assert.Equal(a.Context.LibrarySession.CollectionSnapshotTimestamp.UtcDateTime, m_backEnd.Server.Synch.FindCollection(remoteCollectionId).ModifiedUTC);
        }

        [Fact]
        public async Task AMatchPublishedIntoACollectionTheDeviceSynchronizesComesBackAsNoSecondMatch()
        {
            long channelId = await m_backEnd.CreateAccountAsync("publish-sync@example.org", "secret-1");
            // Gives the channel a subscription ending 30 days from now and a 100 MB quota with
            // none used; the channelId of the answer is not used.
            await m_backEnd.AdminAsync("channels", new { ChannelId = channelId, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100, CurrentQuotaInMB = 0 }, "channelId");
            TestSessionContext session = await SignedInSession.CreateAsync(m_backEnd, "publish-sync@example.org", false);
            var a = new Device(Path.Combine(m_root, "deviceA"), session, m_backEnd.Server.Store.FindBySecurityToken(session.SessionManager.SecurityToken).AccountId, channelId);
            MediaConversionManager.Instance.VideoComponentFactory = new TestCodec();
            a.NewCollection("Club");
            // Club must be synchronized first so it has the RemoteDBId the publisher is given
            // below.
            Assert.True(await a.SynchronizeAsync());
            // A video of the device in no collection, its scene's view as the organizer's import makes it.
            var match = (PIMatch)a.Factory.CreateTempMatch(false);
            match.Name = "Seniors final";
            string video = Path.Combine(a.Root, match.Match.MediaRootDir, "clip.mov");
            Directory.CreateDirectory(Path.GetDirectoryName(video));
            File.WriteAllBytes(video, new byte[1000]);
            var scene = a.Factory.CreateTempScene(true);
            match.AddScene(scene);
            scene.AddDeviceTrack(new Uri(video), new MediaProperties { Width = 1280, Height = 720 });
            // The match is stored with its scene track but is added to no collection.
            match.UpdateDB(PresenterItemPropertyEnum.Media);

            var publisher = new DocumentPublisherScheduler();
            // The publisher gets A's context and a second PresenterData that shares the same
            // session manager.
            publisher.Initialize(a.Context, new PresenterData("en-US", new string[0]) { SessionManager = session.SessionManager }, ApplicationLifeCycle.Instance);
            var published = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Any completed publishing job sets the result; this test schedules only one.
            publisher.PublishingJobCompleted += job => published.TrySetResult(true);
            publisher.SchedulePublishingFor(match.GetMatch(), a.Collection("Club").RemoteDBId, channelId, null);
            Assert.True(await published.Task.WaitAsync(TimeSpan.FromSeconds(30)));

            // The published copy is the device's match in the collection, not a second one.
            bool synchronized = await a.SynchronizeAsync();
            // A's library holds exactly one match, its own, and Club lists only it: the published
            // copy on the server was matched to the local match, not downloaded as a new one.
            Assert.Equal(new[] { (long)match.Id }, TxManager.Instance.GetMatchIds().Select(id => (long)id));
            Assert.Equal(new[] { (long)match.Id }, a.Collection("Club").MatchIds.Select(id => (long)id));
            Assert.True(synchronized);
        }

        /// <summary>
        /// Turns the event-based GetLibraryItemSynchInfoAsync into a task. An Error on the
        /// completed event faults the task, and WaitAsync limits the wait to 10 seconds.
        /// </summary>
        private static Task<LibraryCore.WebServices.SynchSnapshot> SnapshotAsync(TestSessionContext session, long channelId, int itemType)
        {
            var done = new TaskCompletionSource<LibraryCore.WebServices.SynchSnapshot>(TaskCreationOptions.RunContinuationsAsynchronously);
            WebServiceClient client = WebServiceClient.Create();
            client.GetLibraryItemSynchInfoCompleted += (s, e) =>
            {
                if (e.Error != null)
                    done.TrySetException(e.Error);
                else
                    done.TrySetResult(e.Result);
            };
            client.GetLibraryItemSynchInfoAsync(channelId, itemType, session.SessionManager.SecurityToken);
            return done.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }
    }
}
