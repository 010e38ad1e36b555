/*
 * Drives the application's synchronization scheduler from a local collection change, first while
 * the channel has no running subscription and again after an admin call gives it one. Without a
 * subscription the scheduler must report the library outdated, refuse to synchronize and send
 * nothing to the server, even after a wait. Once the subscription is refreshed it may synchronize,
 * and a second change notice brings the library up to date with exactly one collection on the
 * server. The test ends early when no network is reported.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.Library.Synchronization;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebSession;
using Renmevik.Tests.Publishing;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.Synchronization
{
    /// <summary>
    /// The application's synchronization scheduler: a local change is synchronized by itself, but
    /// only while the channel's subscription is valid.
    /// </summary>
    [Collection("BackEnd")]
    public sealed class SynchronizationSchedulerTests : IDisposable
    {
        private readonly BackEndFixture m_backEnd;
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "renmevik-scheduler-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The original delay is saved so Dispose can restore it, because the setting is static and
        /// shared by every test.
        /// </summary>
        private readonly int m_delay = SynchronizationScheduler.ScheduleDelayMilliseconds;

        public SynchronizationSchedulerTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
            WebServiceClientMobileAdapter.ServerBaseUrl = backEnd.Server.BaseUrl;
            // A 50 ms scheduling delay lets a scheduled pass run within the test's waits.
            SynchronizationScheduler.ScheduleDelayMilliseconds = 50;
        }

        public void Dispose()
        {
            SynchronizationScheduler.ScheduleDelayMilliseconds = m_delay;
            // Only IOException is swallowed; any other deletion failure still propagates.
            try
            {
                if (Directory.Exists(m_root))
                    Directory.Delete(m_root, true);
            }
            catch (IOException)
            {
                // A scheduled pass may still be writing its state file; the folder is only temporary.
            }
        }

        [Fact]
        public async Task ALocalChangeIsSynchronizedOnlyWithAValidSubscription()
        {
            long channel = await m_backEnd.CreateAccountAsync("scheduled@example.org", "secret-1");
            TestSessionContext session = await SignedInSession.CreateAsync(m_backEnd, "scheduled@example.org", false);
            var subscription = new myRenmevikSubscription(session.SessionManager);
            Assert.True(await BackEndFixture.WaitForAsync(() => subscription.IsConnectedTo));
            TxManager.Instance.LibraryPath = m_root;
            TxManager.Instance.MediaBasePath = m_root;
            // Local data uses a local library session on the TxManager folder set above, while
            // remote data holds only the signed-in session manager.
            var local = new PresenterData("en-US", new string[0]) { LibrarySession = new LocalLibrarySession() };
            var remote = new PresenterData("en-US", new string[0]) { SessionManager = session.SessionManager };
            var scheduler = new SynchronizationScheduler();
            scheduler.Initialize(local, remote, subscription, ApplicationLifeCycle.Instance, null);
            scheduler.AutoCloudChangeDetection = true;

            var collection = (PICollection)((PresenterItemFactory)local.GlobalCacheManager.PresenterItemFactory).CreateCollection(false);
            collection.Name = "Season";
            collection.UpdateDB(PresenterItemPropertyEnum.Name);
            // The scheduler is told of the change here and told again after the subscription turns
            // valid.
            scheduler.CollectionModified(collection);

            // No subscription: the library stays outdated, nothing reaches the back-end.
            Assert.True(scheduler.IsOutdated);
            Assert.False(scheduler.CanSynchronize);
            // 300 ms is six times the shortened delay, long enough for a pass to have reached the
            // server had one been allowed.
            await Task.Delay(300);
            Assert.Empty(m_backEnd.Server.Synch.CollectionsOf(channel));

            await m_backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100, CurrentQuotaInMB = 1 }, "channelId");
            subscription.RefreshSubscriptionStatus();
            // The wait also passes when no network is available, in which case the test stops
            // here.
            Assert.True(await BackEndFixture.WaitForAsync(() => scheduler.CanSynchronize) || !NetworkInformation.Instance.IsNetworkAvailable);
            if (!NetworkInformation.Instance.IsNetworkAvailable)
                return;

            // A fresh notice is given once the subscription is valid; the test does not count on
            // the first one being retried.
            scheduler.CollectionModified(collection);
            Assert.True(await BackEndFixture.WaitForAsync(() => !scheduler.IsOutdated));
            Assert.Equal("Season", Assert.Single(m_backEnd.Server.Synch.CollectionsOf(channel)).Name);
        }
    }
}
