/*
 * Checks that a subscription object built on a session manager follows the server. After sign-in
 * it connects and reports the account's channel, but is neither valid nor unexpired. It turns
 * valid, with collection creation allowed, only after an admin call pushes the channel's
 * subscription end thirty days ahead and the status is refreshed. Logging out disconnects it at
 * once.
 */
using System;
using System.Threading.Tasks;
using Renmevik.Library.Synchronization;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Session
{
    [Collection("BackEnd")]
    public class SubscriptionTests
    {
        private readonly BackEndFixture m_backEnd;

        public SubscriptionTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public async Task TheSubscriptionIsValidOnlyWhileTheServerSaysTheChannelsSubscriptionRuns()
        {
            long channel = await m_backEnd.CreateAccountAsync("tom@example.org", "pw");
            TestSessionContext session = m_backEnd.CreateSession();
            var subscription = new myRenmevikSubscription(session.SessionManager);

            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = "tom@example.org", Password = "pw" }.Login));
            Assert.True(await BackEndFixture.WaitForAsync(() => subscription.IsConnectedTo));
            Assert.Equal(channel, subscription.ChannelId);
            Assert.False(subscription.IsValid);
            Assert.True(subscription.HasExpired);

            await m_backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100, CurrentQuotaInMB = 1 }, "channelId");
            // Refreshing re-reads the channel's status after the admin change, and IsValid is then
            // waited for rather than read at once.
            subscription.RefreshSubscriptionStatus();
            Assert.True(await BackEndFixture.WaitForAsync(() => subscription.IsValid));
            Assert.True(subscription.CanCreateCollection);

            session.SessionManager.Logout();
            Assert.False(subscription.IsConnectedTo);
        }
    }
}
