using System.IO;
using System.Linq;
using Renmevik.Host;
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
            Android.Content.Context.DataDirectory = Path.Combine(Path.GetTempPath(), "renmevik-host-test-" + Path.GetRandomFileName());
            System.Environment.SetEnvironmentVariable("RENMEVIK_SERVER_URL", m_backEnd.Server.BaseUrl);
            // The app's settings (no stored sign-in) in a folder of their own.
            string previousDataHome = System.Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", Android.Content.Context.DataDirectory);
            try
            {
                SignedInHost.NewAppProcess();
                using (var host = new AppHost(TextWriter.Null))
                {
                    host.Start();
                    Assert.True(host.WaitFor(() => host.Top is Renmevik.Application.EasyCapture.LicenseRequiredActivity, 10000), host.Execute("screens"));
                    Assert.DoesNotContain(host.Screens, s => s is Renmevik.Application.EasyCapture.OrganizerActivity);

                    Assert.Equal("tapped license_required_signin_button", host.Execute("tap license_required_signin_button"));
                    Assert.IsType<Renmevik.MonoDroidControl.Activities.SignInActivity>(host.Top);
                    Assert.Contains("#signin_username", host.Execute("tree"));
                }
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
            }
        }
    }
}
