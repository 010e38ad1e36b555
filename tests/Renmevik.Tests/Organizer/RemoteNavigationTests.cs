/*
 * Runs the organizer's navigation end to end against the shared back-end fixture. It creates a
 * channel with one collection, three matches tagged by team, segments tagged by action, and a
 * two-level navigation tree. It then signs in through a web presenter context and lets the
 * navigation view model load the tree list. It follows the default tree from its root into one
 * team, checking the group names, their counts and the path item count at each level, and polls
 * with a timeout because these loads finish asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebPresenter;
using Renmevik.Tests.Session;
using Renmevik.Tests.WebPresenter;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Organizer
{
    /// <summary>
    /// The organizer's navigation over the back-end stand-in: the channel's navigation trees, the
    /// groups of each level and the item count under the path.
    /// </summary>
    [Collection("BackEnd")]
    public class RemoteNavigationTests
    {
        /// <summary>
        /// Upper bound in milliseconds for each polled wait below.
        /// </summary>
        private const int TimeoutMilliseconds = 10000;
        private readonly BackEndFixture m_backEnd;

        public RemoteNavigationTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>
        /// Posts a match with one scene and one segment per action, each segment keyworded Action
        /// and the action name. The Team keyword is then added straight onto the server's stored
        /// match, because the admin call carries no match keywords.
        /// </summary>
        private async Task AddMatchAsync(long channel, long collection, string team, params string[] segmentActions)
        {
            // Every segment spans cue 0 to 10, so segments differ only in name and action keyword.
            var segments = segmentActions.Select(action => new { Name = action, CueIn = 0, CueOut = 10, Keywords = new[] { new[] { "Action", action } } }).ToArray();
            long id = await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = team, Date = new DateTime(2026, 4, 1), Scenes = new[] { new { MediaPath = "a.mp4", Segments = segments } } }, "matchId");
            m_backEnd.Server.Content.FindMatch(id).Keywords.Add(new List<string> { "Team", team });
        }

        [Fact]
        public async Task TheGroupsOfEachLevelOfAChannelsTreeComeFromItsContent()
        {
            long channel = await m_backEnd.CreateAccountAsync("web-nav@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "League" }, "collectionId");
            await AddMatchAsync(channel, collection, "Lions", "Goal", "Corner");
            await AddMatchAsync(channel, collection, "Tigers", "Goal");
            await AddMatchAsync(channel, collection, "Lions", "Foul");
            // The first level groups matches by their Team keyword, and the second groups segments
            // by their Action keyword.
            await m_backEnd.AdminAsync("navigationtrees", new
            {
                ChannelId = channel,
                Trees = new[] { new { Name = "By team", Levels = new[] {
                    new { Level = new[] { "Team" }, SearchSource = (int)IFilter.FilterSourceFlags.Match, SearchResultType = 0 },
                    new { Level = new[] { "Action" }, SearchSource = (int)IFilter.FilterSourceFlags.Segment, SearchResultType = 1 } } } },
            }, "channelId");

            TestSessionContext session = m_backEnd.CreateSession();
            var context = new WebPresenterContext(session.SessionManager) { LibraryDataRetrieverFactory = new LibraryDataRetrieverFactory() };
            var settings = new NavigationSettings(context, null);
            // The manager shares the search context's navigation context, so path moves made by
            // the view model change the result types it reports.
            context.NavigationManager = new NavigationManager(context.SearchContext.NavigationContext, settings);
            // The channel is chosen before the sign-in, so the trees are asked for once (on the sign-in).
            context.LocationManager.Init(new LocationContext(channel, 0));
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = "web-nav@example.org", Password = "pw" }.Login));
            var counter = new PresenterItemCounterViewModel();
            var navigation = new NavigationViewModel(counter, new OrganizerSessionViewModel());
            navigation.Init(new OrganizerInitParams { PresenterContext = context });
            navigation.Activate(true);

            // The channel's trees, after the all-videos entry.
            Assert.True(await BackEndFixture.WaitForAsync(() => navigation.NavigationTreeIndexList.Count == 2, TimeoutMilliseconds));
            var lister = navigation.NavigationGroupListerViewModel;
            // Skip(1) drops the leading entry that is not a content group, and each remaining
            // group reads as name, colon, video count.
            Func<string[]> groups = () => lister.NavigationGroupList.Skip(1).Select(g => g.GroupName + ":" + g.VideoCount).ToArray();

            navigation.NavigateToDefault();
            Assert.True(await BackEndFixture.WaitForAsync(() => lister.NavigationGroupList != null && lister.NavigationGroupList.Count == 3, TimeoutMilliseconds));
            // Lions has two matches and Tigers one, so at the team level a group counts matches.
            Assert.Equal(new[] { "Team|Lions:2", "Team|Tigers:1" }, groups());
            // All the channel's matches under the root.
            Assert.True(await BackEndFixture.WaitForAsync(() => counter.NavigationPathPresenterItemCount == 3, TimeoutMilliseconds));

            // Under a team, its matches' segments grouped by action; the path counts the team's matches.
            navigation.NavigateForward((NavigationGroupViewModel)lister.NavigationGroupList[1]);
            // Index 1 is Lions, the first content group. Its three segments Goal, Corner and Foul
            // each form a one-item group listed by name, and the path count is Lions' two matches.
            Assert.True(await BackEndFixture.WaitForAsync(() => lister.NavigationGroupList != null && lister.NavigationGroupList.Count == 4, TimeoutMilliseconds));
            Assert.Equal(new[] { "Action|Corner:1", "Action|Foul:1", "Action|Goal:1" }, groups());
            Assert.Equal(2, counter.NavigationPathPresenterItemCount);
        }
    }
}
