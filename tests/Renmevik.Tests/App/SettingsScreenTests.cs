/*
 * Opens settings screens of the shared, licence-gated app through RunWithScreen, which starts the
 * given activity as the app would and waits for it on top. The tests toggle the show-help check
 * box and read the saved settings back from disk. They add a shared camera and an RTSP feed
 * through the live-replay settings' detail form. They also follow the rate-the-app preference when
 * no Android link is configured, putting the configuration back afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using Android.Content;
using Renmevik.Application.EasyCapture;
using Renmevik.Component.Media;
using Renmevik.Host;
using Renmevik.Tests.Session;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The settings screens through the host, opened behind the licence gate as the app opens them.
    /// </summary>
    [Collection("BackEnd")]
    public class SettingsScreenTests
    {
        readonly BackEndFixture m_backEnd;

        public SettingsScreenTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public void TappingTheShowHelpCheckBoxTogglesItAndTheSettingIsSaved()
        {
            RunWithScreen(typeof(SettingsActivity), host =>
            {
                var settings = (EasyCaptureSettings)((RenmevikExpressApplication)host.Application).SettingsManager.EasyCaptureSettings;
                bool before = settings.ShowHelp;
                // The tree line gets " [checked]" only when the box is checked; adding a newline
                // after the tree lets the match require the line's end, so the unchecked form
                // cannot match the checked line as a prefix.
                Assert.Contains("CheckBox #ec_sf_show_help_preference \"Show help\"" + (before ? " [checked]" : "") + "\n", host.Execute("tree") + "\n");

                host.Execute("tap ec_sf_show_help_preference");

                Assert.Contains("CheckBox #ec_sf_show_help_preference \"Show help\"" + (before ? "" : " [checked]") + "\n", host.Execute("tree") + "\n");
                // The in-memory setting flips at once; the file on disk follows later.
                Assert.Equal(!before, settings.ShowHelp);
                // The app's settings persister saves the change on its own (a moment after it).
                Assert.True(host.WaitFor(() => ((IEasyCaptureSettings)new XmlVersionableSettingsPersister().LoadSettings(typeof(EasyCaptureSettings))).ShowHelp == !before, 5000));
            });
        }

        [Fact]
        public void TheSharedCameraAddButtonOpensItsDetailsWhoseAddButtonAddsTheCamera()
        {
            RunWithScreen(typeof(LiveReplaySettingsActivity), host =>
            {
                // The screen's add button is shown only while details are open.
                Assert.Equal("error: addButton is not shown", host.Execute("tap addButton"));

                // The preference's own add button opens the details form, whose Add starts
                // disabled while the fields are empty.
                host.Execute("tap preference_add_button");

                string details = host.Execute("tree");
                Assert.Contains("EditText #edittext_userlabel", details);
                Assert.Contains("Button #addButton \"Add\" [disabled]", details);

                host.Execute("type edittext_userlabel Court camera");
                host.Execute("type edittext_ipaddress 127.0.0.1");
                // Polled because the button's state follows the typed label and address only after
                // a moment.
                Assert.True(host.WaitFor(() => host.Top.FindViewById(Resource.Id.addButton).Enabled, 5000));
                // The full address is built from the typed IP plus the port and path the form
                // adds.
                Assert.Contains("#text_fulladdress \": rtsp://127.0.0.1:10554/stream\"", host.Execute("tree"));
                host.Execute("tap addButton");

                string list = host.Execute("tree");
                Assert.Contains("\"Court camera\"", list);
                Assert.Contains("\"rtsp://127.0.0.1:10554/stream\"", list);
                // After adding, the camera is listed and Add is gone again with the details.
                Assert.Contains("Button #addButton \"Add\" [gone]", list);
            });
        }

        [Fact]
        public void AnRtspFeedIsAddedWithItsUrlAndAMalformedUrlIsRefused()
        {
            RunWithScreen(typeof(LiveReplaySettingsActivity), host =>
            {
                // The RTSP feeds section is shown only with the licensed AllowAnyIPSource feature,
                // which stays in force: the test begins behind it, at the details its add button opens.
                Assert.DoesNotContain("RTSP FEEDS", host.Execute("tree"));
                // The screen's private add-request handler is invoked by reflection on the top
                // activity, inside host.Run, to open the RTSP feed details without the hidden
                // section's button.
                host.Run(() => typeof(LiveReplaySettingsActivity).GetMethod("LiveReplaySettingsFragment_IPCaptureDeviceAddRequested", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(host.Top, new object[] { IPCaptureDeviceType.RTSPFeed }));
                var inspector = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.IPCameraInspectorViewModel;
                // The feed count taken here lets the refused add below be shown to add nothing.
                int feeds = inspector.CopyToArray().Length;

                host.Execute("type edittext_userlabel Gym feed");
                // The colon after the scheme is missing, so this address is malformed and must
                // leave Add disabled.
                host.Execute("type edittext_ipaddress rtsp//127.0.0.1:8554/live");
                // The pause gives validation time to run before Add is checked as still disabled.
                host.Execute("wait 100");
                Assert.Contains("Button #addButton \"Add\" [disabled]", host.Execute("tree"));
                host.Execute("tap addButton");
                // Tapping the disabled button must not add a feed.
                Assert.Equal(feeds, inspector.CopyToArray().Length);

                host.Execute("type edittext_ipaddress rtsp://127.0.0.1:8554/live");
                Assert.True(host.WaitFor(() => host.Top.FindViewById(Resource.Id.addButton).Enabled, 5000));
                host.Execute("tap addButton");
                // The feed is found by its parsed Uri and must be the only one at that address.
                var feed = inspector.CopyToArray().OfType<IRTSPFeed>().Single(f => f.Address == new Uri("rtsp://127.0.0.1:8554/live"));
                Assert.Equal("Gym feed", feed.UserLabel);
            });
        }

        [Fact]
        public void RatingTheAppWithNoAndroidLinkSetOpensTheDefaultLink()
        {
            RunWithScreen(typeof(SettingsActivity), host =>
            {
                var configuration = (Renmevik.Application.EasyCaptureBase.ApplicationConfiguration)((RenmevikExpressApplication)host.Application).ApplicationConfiguration;
                string link = configuration.ShareTheAppLinkAndroid;
                // With a null Android link the preference falls back to its default link.
                configuration.ShareTheAppLinkAndroid = null;
                try
                {
                    host.Execute("tap ec_sf_rate_the_app_preference");
                    // No activity on the host handles a view intent, so the host log is where the
                    // requested link shows up.
                    Assert.True(host.WaitFor(() => SharedApp.HostLog.Contains("nothing handles " + Intent.ActionView + " http://www.vendor.example/Express/GooglePlay"), 5000), SharedApp.HostLog);
                }
                finally
                {
                    // Restored in finally, so a failed wait cannot leave the shared configuration
                    // without its link.
                    configuration.ShareTheAppLinkAndroid = link;
                }
            });
        }

        /// <summary>Opens a screen of the app (behind the licence gate) as the app opens it.</summary>
        void RunWithScreen(Type screen, Action<AppHost> test)
        {
            SharedApp.Run(m_backEnd, host =>
            {
                host.Run(() => host.Application.StartActivity(new Intent(host.Application, screen).AddFlags(ActivityFlags.NewTask)));
                // Top?. gives null while no screen is up, which keeps the wait polling; the exact
                // type is compared, so a subclass would not count.
                Assert.True(host.WaitFor(() => host.Top?.GetType() == screen, 10000), host.Execute("screens"));
                test(host);
            });
        }
    }
}
