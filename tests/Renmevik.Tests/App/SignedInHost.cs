using System;
using System.IO;
using System.Threading.Tasks;
using Renmevik.Host;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The app started through the host on a fresh device, the back-end stand-in holding an account
    /// whose own channel has a running subscription (set through the admin calls): the user signs in
    /// from the licence screen as on a device and lands on the organizer.
    /// </summary>
    public sealed class SignedInHost : IDisposable
    {
        readonly string m_previousDataHome;

        public AppHost Host { get; }

        SignedInHost(AppHost host, string previousDataHome)
        {
            Host = host;
            m_previousDataHome = previousDataHome;
        }

        /// <summary>Creates the account (its channel subscribed), starts the app and signs in; gives the account's channel.</summary>
        public static async Task<(SignedInHost Signed, long Channel)> StartAsync(BackEndFixture backEnd, string userName)
        {
            long channel = await backEnd.CreateAccountAsync(userName, "pw");
            await backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddYears(1), MaximalQuotaInMB = 1000, CurrentQuotaInMB = 1 }, null);
            Android.Content.Context.DataDirectory = Path.Combine(Path.GetTempPath(), "renmevik-host-test-" + Path.GetRandomFileName());
            Environment.SetEnvironmentVariable("RENMEVIK_SERVER_URL", backEnd.Server.BaseUrl);
            string previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Android.Content.Context.DataDirectory);
            NewAppProcess();
            var host = new AppHost(TextWriter.Null);
            var signed = new SignedInHost(host, previousDataHome);
            host.Start();
            Assert.True(host.WaitFor(() => host.Top is Renmevik.Application.EasyCapture.LicenseRequiredActivity, 10000), host.Execute("screens"));
            host.Execute("tap license_required_signin_button");
            host.Execute("type signin_username " + userName);
            host.Execute("type signin_password pw");
            host.Execute("tap signin_button");
            Assert.True(host.WaitFor(() => host.Top is Renmevik.Application.EasyCapture.OrganizerActivity, 10000), host.Execute("screens"));
            // The drawer's remote screens wait for the channel's subscription status.
            Assert.True(host.WaitFor(() => Renmevik.Library.Synchronization.SynchronizationScheduler.Instance.myRenmevikSubscription?.IsValid == true, 10000));
            return (signed, channel);
        }

        /// <summary>
        /// A device starts the app in a new process; tests start it again in theirs, so the app's
        /// process-wide state (ApplicationCoreState, made once by the splash) is made anew.
        /// </summary>
        public static void NewAppProcess()
        {
            typeof(Renmevik.Application.EasyCapture.ApplicationCoreState).GetField("m_applicationController", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(Renmevik.Application.EasyCapture.ApplicationCoreState.Instance, null);
        }

        /// <summary>Waits until the tree of the top screen holds the text.</summary>
        public bool WaitForTree(string text, int timeoutMs = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!Host.Execute("tree").Contains(text))
            {
                if (DateTime.UtcNow > end)
                    return false;
                System.Threading.Thread.Sleep(50);
            }
            return true;
        }

        public void Dispose()
        {
            Host.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_previousDataHome);
        }
    }
}
