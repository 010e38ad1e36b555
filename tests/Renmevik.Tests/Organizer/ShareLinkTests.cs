/*
 * Checks that a web link built from the presenter's location and search parses back into the same
 * application context. With no player context, the link opens the organizer on channel 7 and
 * collection 3 with the goal title filter. With a player context for match 9, it opens the player
 * on that match.
 */
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Library.Web;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Xunit;

namespace Renmevik.Tests.Organizer
{
    public class ShareLinkTests
    {
        [Fact]
        public void TheSharedLinkCarriesTheLocationAndSearchAndOpensThePlayerWhenOneIsGiven()
        {
            var context = new PresenterData("en-US", new string[0]);
            context.SessionManager = new SessionManager(context.FreezeManager) { Server = "http://127.0.0.1:5080" };
            context.LocationManager.Init(new LocationContext(7, 3));
            context.SearchContext.FilterContext.ReplaceAllFilter(new StringFilter("goal", IFilter.FilterSourceFlags.Title));
            var builder = new WebUrlBuilder(context);

            // Each link is built and parsed in one step, so the assertions check the round trip
            // rather than the URL text itself.
            IApplicationContext shared = new WebLinkParser(builder.BuildContentContextWebUrl(null)).GetApplicationContext();
            Assert.Equal((7L, ApplicationMode.ViewModeEnum.Organizer), (shared.ChannelId, shared.ApplicationMode.ViewMode));
            Assert.Equal(3L, shared.ContentContext.ContentCollectionId);
            Assert.Equal("goal", shared.ContentContext.SearchContext.FilterContext.FormattedFilter);

            shared = new WebLinkParser(builder.BuildContentContextWebUrl(new PlayerContext(new DCPReference(7, 3, 9)))).GetApplicationContext();
            Assert.Equal(ApplicationMode.ViewModeEnum.Player, shared.ApplicationMode.ViewMode);
            Assert.Equal(9L, shared.PlayerContext.PlayerContentReference.MatchId);
        }
    }
}
