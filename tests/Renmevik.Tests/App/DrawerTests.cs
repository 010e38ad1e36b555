/*
 * Drives the signed-in app through the host's text commands to check the navigation drawer.
 * Tapping the header's user name offers a log-out dialog, and its positive answer must leave
 * exactly one licence screen. The favorites screen's drawer item must lead back to the video
 * organizer. Each test first creates the account on the back-end fixture, then runs its steps
 * inside SignedIn.Run for that user.
 */
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Application.EasyCapture;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>The navigation drawer of the signed-in user's screens: its header signs out, its items lead on.</summary>
    [Collection("BackEnd")]
    public class DrawerTests
    {
        readonly BackEndFixture m_backEnd;

        public DrawerTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public async Task TheOrganizersDrawerHeaderSignsOutToOneLicenceScreen()
        {
            await SignedIn.CreateAccountAsync(m_backEnd, "drawer-leaver@example.org");
            SignedIn.Run(m_backEnd, "drawer-leaver@example.org", host =>
            {
                Assert.Equal("tapped drawer_header_username", host.Execute("tap drawer_header_username"));
                Assert.Contains("dialog AlertDialog \"Log out\"", host.Execute("tree"));
                host.Execute("tap positive");
                Assert.True(host.WaitFor(() => host.Top is LicenseRequiredActivity, 10000), host.Execute("screens"));
                // Single and not merely on top: signing out must not stack a second licence screen
                // over an earlier one.
                Assert.Single(host.Screens.OfType<LicenseRequiredActivity>());
            });
        }

        [Fact]
        public async Task TheFavoritesHaveTheDrawerBackToTheVideos()
        {
            await SignedIn.CreateAccountAsync(m_backEnd, "drawer-fan@example.org");
            SignedIn.Run(m_backEnd, "drawer-fan@example.org", host =>
            {
                host.Execute("nav " + NavigationHelpers.FAVORITE_NAV_MENU_ID);
                Assert.True(host.WaitFor(() => host.Top is FavoritesActivity, 10000), host.Execute("screens"));
                // The favorites are reached by menu id, but the way back is picked by its visible
                // label, and the reply echoes that label.
                Assert.Equal("picked My Videos", host.Execute("nav My Videos"));
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 10000), host.Execute("screens"));
            });
        }
    }
}
