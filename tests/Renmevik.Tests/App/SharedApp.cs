using System;
using System.IO;
using Android.Content;
using Renmevik.Application.EasyCapture;
using Renmevik.Host;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The app started once through the host for all the tests, on a fresh device (no stored
    /// sign-in): its state is the process's, as on a device, so a second app in the process would
    /// share it. Each test begins on the license screen and is brought back to it.
    /// </summary>
    public static class SharedApp
    {
        static readonly object s_lock = new object();
        static AppHost s_host;
        static string s_dataDirectory;
        static readonly StringWriter s_hostLog = new StringWriter();
        static readonly TextWriter s_log = TextWriter.Synchronized(s_hostLog);

        /// <summary>What the host printed (the screens started and finished, a share sheet's text).</summary>
        public static string HostLog
        {
            // The synchronized writer locks itself while it writes.
            get { lock (s_log) return s_hostLog.ToString(); }
        }

        /// <summary>Drives the app from its license screen, with the app's settings in the device's folder.</summary>
        public static void Run(BackEndFixture backEnd, Action<AppHost> drive)
        {
            lock (s_lock)
            {
                string previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
                try
                {
                    if (s_host == null)
                    {
                        s_dataDirectory = Path.Combine(Path.GetTempPath(), "renmevik-host-test-" + Path.GetRandomFileName());
                        Android.Content.Context.DataDirectory = s_dataDirectory;
                        Environment.SetEnvironmentVariable("RENMEVIK_SERVER_URL", backEnd.Server.BaseUrl);
                        Environment.SetEnvironmentVariable("XDG_DATA_HOME", s_dataDirectory);
                        s_host = new AppHost(s_log);
                        s_host.Start();
                    }
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", s_dataDirectory);
                    // Left by a test, the app is started again from its launcher.
                    if (s_host.Screens.Count == 0)
                        s_host.Run(() => s_host.Application.StartActivity(new Intent(s_host.Application, typeof(SplashScreenActivity)).AddFlags(ActivityFlags.NewTask)));
                    Assert.True(s_host.WaitFor(() => s_host.Top is LicenseRequiredActivity, 10000), s_host.Execute("screens"));
                    drive(s_host);
                }
                finally
                {
                    for (int i = 0; i < 10 && s_host?.Top != null && !(s_host.Top is LicenseRequiredActivity); i++)
                        s_host.Execute("back");
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
                }
            }
        }
    }
}
