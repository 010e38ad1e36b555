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

        private static async Task WaitForAsync(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(25);
            Assert.True(condition());
        }

        [Fact]
        public async Task TheSubscriptionIsValidOnlyWhileTheServerSaysTheChannelsSubscriptionRuns()
        {
            long channel = await m_backEnd.CreateAccountAsync("tom@example.org", "pw");
            TestSessionContext session = m_backEnd.CreateSession();
            var subscription = new myRenmevikSubscription(session.SessionManager);

            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = "tom@example.org", Password = "pw" }.Login));
            await WaitForAsync(() => subscription.IsConnectedTo);
            Assert.Equal(channel, subscription.ChannelId);
            Assert.False(subscription.IsValid);
            Assert.True(subscription.HasExpired);

            await m_backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100, CurrentQuotaInMB = 1 }, "channelId");
            subscription.RefreshSubscriptionStatus();
            await WaitForAsync(() => subscription.IsValid);
            Assert.True(subscription.CanCreateCollection);

            session.SessionManager.Logout();
            Assert.False(subscription.IsConnectedTo);
        }
    }
}
