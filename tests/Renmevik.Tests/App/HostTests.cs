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
            SharedApp.Run(m_backEnd, host =>
            {
                Assert.DoesNotContain(host.Screens, s => s is Renmevik.Application.EasyCapture.OrganizerActivity);

                Assert.Equal("tapped license_required_signin_button", host.Execute("tap license_required_signin_button"));
                Assert.IsType<Renmevik.MonoDroidControl.Activities.SignInActivity>(host.Top);
                Assert.Contains("#signin_username", host.Execute("tree"));
            });
        }
    }
}
