using System;
using System.Threading.Tasks;
using Renmevik.Application.EasyCapture;
using Renmevik.Host;
using Renmevik.Library.Synchronization;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The shared app driven by an account whose own channel has a running subscription (set
    /// through the back-end stand-in's admin calls): signed in from the licence screen as on a
    /// device, signed out again at the end (leaving the app, which the next test starts again).
    /// </summary>
    public static class SignedIn
    {
        /// <summary>Creates the account with its channel subscribed; gives the channel.</summary>
        public static async Task<long> CreateAccountAsync(BackEndFixture backEnd, string userName)
        {
            long channel = await backEnd.CreateAccountAsync(userName, "pw");
            await backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddYears(1), MaximalQuotaInMB = 1000, CurrentQuotaInMB = 1 }, null);
            return channel;
        }

        /// <summary>Signs the account in, waits for the organizer and the subscription status, drives the app, signs out.</summary>
        public static void Run(BackEndFixture backEnd, string userName, Action<AppHost> drive)
        {
            SharedApp.Run(backEnd, host =>
            {
                host.Execute("tap license_required_signin_button");
                host.Execute("type signin_username " + userName);
                host.Execute("type signin_password pw");
                host.Execute("tap signin_button");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 10000), host.Execute("screens"));
                // The drawer's remote screens wait for the channel's subscription status.
                Assert.True(host.WaitFor(() => SynchronizationScheduler.Instance.myRenmevikSubscription?.IsValid == true, 10000));
                try
                {
                    drive(host);
                }
                finally
                {
                    host.Run(() => ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LoginViewModel.Logout());
                    host.WaitFor(() => host.Top is LicenseRequiredActivity, 10000);
                    // Back on the licence screen leaves the app with the screens below it.
                    host.Execute("back");
                    host.WaitFor(() => host.Screens.Count == 0, 5000);
                }
            });
        }

        /// <summary>Waits until the tree of the top screen holds the text.</summary>
        public static bool WaitForTree(AppHost host, string text, int timeoutMs = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!host.Execute("tree").Contains(text))
            {
                if (DateTime.UtcNow > end)
                    return false;
                System.Threading.Thread.Sleep(50);
            }
            return true;
        }
    }
}
