using System;
using System.Threading.Tasks;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Library.Synchronization;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.AppBase
{
    [Collection("BackEnd")]
    public class AccessLimitedTests
    {
        private readonly BackEndFixture m_backEnd;

        public AccessLimitedTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public async Task TheSubscriptionMenusAndTheBrandsContentOpenOnlyOnceTheBackEndSaysTheSubscriptionRuns()
        {
            long channel = await m_backEnd.CreateAccountAsync("ann.access@example.org", "pw");
            TestSessionContext session = m_backEnd.CreateSession();
            var subscription = new myRenmevikSubscription(session.SessionManager);
            var unbranded = new ApplicationConfiguration(subscription);
            var branded = new ApplicationConfiguration(subscription) { IsBranded = true, IsUnlockable = true };

            Assert.False(unbranded.ShowFavoritesMenu);
            Assert.True(branded.ForceLogin);
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = "ann.access@example.org", Password = "pw" }.Login));
            Assert.True(await BackEndFixture.WaitForAsync(() => subscription.IsConnectedTo));
            Assert.False(unbranded.ShowSubscriptionsMenu);
            Assert.True(branded.ForceLogin);
            Assert.False(branded.ShowCollectionsMenu);
            Assert.False(unbranded.AllowEditRemoteDocument);

            await m_backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100, CurrentQuotaInMB = 1 }, "channelId");
            subscription.RefreshSubscriptionStatus();
            Assert.True(await BackEndFixture.WaitForAsync(() => subscription.IsValid));
            Assert.True(unbranded.ShowFavoritesMenu);
            Assert.False(branded.ForceLogin);
            Assert.True(branded.ShowCollectionsMenu);
            Assert.False(new ApplicationConfiguration(subscription) { IsBranded = true }.ShowCollectionsMenu);
        }
    }
}
