/*
 * Follows how ApplicationConfiguration's menu and login flags react to a subscription object as
 * the back-end reports it. The test builds the application view model through a TestController and
 * points its remote session at the fixture's server. It then compares the view model's unbranded
 * configuration with a branded, unlockable one over the same subscription. The flags are checked
 * before sign-in, after sign-in with no subscription, and after an admin call grants a
 * subscription and the status is refreshed.
 */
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
            // The configuration and the subscription as the application controller's view model joins them.
            ApplicationViewModel viewModel = new TestController(new TestSystemUIHandler()).ApplicationViewModel;
            // Must be set before sign-in so that Login reaches the fixture's server.
            viewModel.RemotePresenterContext.SessionManager.Server = m_backEnd.Server.BaseUrl;
            var subscription = (myRenmevikSubscription)viewModel.myRenmevikSubscription;
            var unbranded = (ApplicationConfiguration)viewModel.ApplicationConfiguration;
            var branded = new ApplicationConfiguration(subscription) { IsBranded = true, IsUnlockable = true };
            var login = (LoginViewModel)viewModel.LoginViewModel;
            login.LoginSettings = new TestLoginSettings();
            login.UserName = "ann.access@example.org";
            login.Password = "pw";

            Assert.False(unbranded.ShowFavoritesMenu);
            Assert.True(branded.ForceLogin);
            Assert.True(await BackEndFixture.SignInAsync(viewModel.RemotePresenterContext.SessionManager, login.Login));
            // Waits until the subscription sees the connection before reading the flags that
            // depend on it.
            Assert.True(await BackEndFixture.WaitForAsync(() => subscription.IsConnectedTo));
            Assert.False(unbranded.ShowSubscriptionsMenu);
            Assert.True(branded.ForceLogin);
            Assert.False(branded.ShowCollectionsMenu);
            Assert.False(unbranded.AllowEditRemoteDocument);

            // Grants a subscription ending thirty days from now, with quota to spare; the flags
            // checked next depend on it.
            await m_backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100, CurrentQuotaInMB = 1 }, "channelId");
            // The back-end change is not seen until the subscription is asked to refresh.
            subscription.RefreshSubscriptionStatus();
            Assert.True(await BackEndFixture.WaitForAsync(() => subscription.IsValid));
            Assert.True(unbranded.ShowFavoritesMenu);
            Assert.False(branded.ForceLogin);
            Assert.True(branded.ShowCollectionsMenu);
            // Branded without IsUnlockable keeps the collections menu hidden even with a valid
            // subscription.
            Assert.False(new ApplicationConfiguration(subscription) { IsBranded = true }.ShowCollectionsMenu);
        }
    }
}
