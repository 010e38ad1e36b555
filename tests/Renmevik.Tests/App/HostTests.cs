/*
 * Starts the app through the shared host with no signed-in licence and follows where the
 * controller sends it: the licence screen, the sign-in form, and a dialog that holds a user
 * without a subscription on the organizer until they sign out. Each test runs inside SharedApp.Run
 * against the back-end fixture and drives the screens with the host's text commands. It then
 * checks their replies, the top screen or the dumped view tree. SignIn fills and submits the form,
 * and Status reads the form's status line.
 */
using System;
using System.Threading.Tasks;
using Android.Widget;
using Renmevik.Application.EasyCapture;
using Renmevik.Host;
using Renmevik.MonoDroidControl.Activities;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>The app started through the host: launcher, then the screens its controller picks.</summary>
    [Collection("BackEnd")]
    public class HostTests
    {
        readonly BackEndFixture m_backEnd;

        public HostTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public void UnlicensedStartGoesToTheLicenseScreenWhichOpensTheSignIn()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                // Without a licence the controller must not open the signed-in organizer.
                Assert.DoesNotContain(host.Screens, s => s is OrganizerActivity);

                Assert.Equal("tapped license_required_signin_button", host.Execute("tap license_required_signin_button"));
                Assert.IsType<SignInActivity>(host.Top);
                Assert.Contains("#signin_username", host.Execute("tree"));
            });
        }

        [Fact]
        public async Task SignInWithoutSubscriptionIsHeldByTheDialogUntilSignedOut()
        {
            await m_backEnd.CreateAccountAsync("host-nosubscription@test.org", "pw");
            SharedApp.Run(m_backEnd, host =>
            {
                SignIn(host, "host-nosubscription@test.org", "pw");

                Assert.True(host.WaitFor(() => host.Dialogs.Count == 1 && host.Top is OrganizerActivity, 10000), host.Execute("screens"));
                // The dialog refuses back, so the only way to leave it is its negative button.
                Assert.Equal("dialog stays (not cancelable)", host.Execute("back"));
                Assert.Equal("tapped negative", host.Execute("tap negative"));
                Assert.True(host.WaitFor(() => host.Top is LicenseRequiredActivity, 10000), host.Execute("screens"));
                // A short pause lets any late screen or dialog appear before the counts below, so
                // a duplicate licence screen or a lingering dialog would be caught.
                host.Execute("wait 300");
                Assert.Single(host.Screens, s => s is LicenseRequiredActivity);
                Assert.Empty(host.Dialogs);

                // Back leaves the app, not to the signed-out organizer below.
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Screens.Count == 0, 5000), host.Execute("screens"));
            });
        }

        [Fact]
        public async Task EachFailedSignInShowsItsStatus()
        {
            await m_backEnd.CreateAccountAsync("host-failures@test.org", "pw");
            SharedApp.Run(m_backEnd, host =>
            {
                SignIn(host, "host-failures@test.org", "wrong");
                // An empty text means no status yet; Status also gives empty while the sign-in
                // form is not on top, which keeps the wait polling.
                Assert.True(host.WaitFor(() => Status(host) != "", 10000), host.Execute("screens"));

                SignIn(host, "host-nobody@test.org", "pw");
                Assert.True(host.WaitFor(() => Status(host) != "", 10000), host.Execute("tree"));
                Assert.IsType<SignInActivity>(host.Top);
            });
        }

        static void SignIn(AppHost host, string userName, string password)
        {
            // The form is opened from the licence screen only when it is not already on top, so a
            // second attempt types into the same form.
            if (!(host.Top is SignInActivity))
                host.Execute("tap license_required_signin_button");
            host.Execute("type signin_username " + userName);
            host.Execute("type signin_password " + password);
            Assert.Equal("tapped signin_button", host.Execute("tap signin_button"));
        }

        static string Status(AppHost host)
        {
            // A null Text counts as empty, so callers can compare against "" alone.
            return host.Top is SignInActivity signIn ? signIn.FindViewById<TextView>(Resource.Id.signin_status).Text ?? "" : "";
        }
    }
}
