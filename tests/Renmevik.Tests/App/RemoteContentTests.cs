/*
 * Tests the server's content as seen through the shared, licence-gated app: a subscribed
 * collection of another channel, the user's own channel and the favorites. Data comes from the
 * fixture's admin calls and, for favorites, from the HTTP API called with the fan's security
 * token. OpenSubscription and OpensInTheTagger are shared steps that other test classes also call.
 * The first finds a row in the subscriptions' expandable list and opens its remote content screen.
 * The second opens the list's first item, checks that the tagger shows that match, and puts back
 * the help setting it changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using Renmevik.Application.EasyCapture;
using Renmevik.Host;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The server's content through the app behind the licence gate: a subscription's matches,
    /// the own channel and the favorites, each listed on its screen and opened in the tagger.
    /// </summary>
    [Collection("BackEnd")]
    public class RemoteContentTests
    {
        readonly BackEndFixture m_backEnd;

        public RemoteContentTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>A club's public collection with two matches (a scene and a segment each); gives the collection and the first match.</summary>
        async Task<(long Channel, long Collection, long Match)> CreateClubAsync(string userName)
        {
            long channel = await m_backEnd.CreateAccountAsync(userName, "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Season of " + userName, IsPublic = true }, "collectionId");
            // match stays 0 until the first pass, so it ends up holding the first match created,
            // Final, not the last.
            long match = 0;
            foreach (string name in new[] { "Final", "Semi-final" })
            {
                // The later match comes first.
                long id = await m_backEnd.AdminAsync("matches", new
                {
                    ChannelId = channel, CollectionId = collection, Name = name, Date = new DateTime(2026, 5, name == "Final" ? 2 : 1),
                    Scenes = new[] { new { MediaPath = name + ".mp4", CueIn = 0, CueOut = 600000000, Segments = new[] { new { Name = "Goal", CueIn = 10000000, CueOut = 50000000 } } } },
                }, "matchId");
                match = match == 0 ? id : match;
            }
            return (channel, collection, match);
        }

        /// <summary>Opens the subscriptions and taps the row of that name (group and child positions, as the list holds them).</summary>
        internal static void OpenSubscription(AppHost host, string name)
        {
            // The subscriptions screen is started from the application context, which Android
            // allows only with NewTask.
            host.Run(() => host.Application.StartActivity(new Intent(host.Application, typeof(SubscriptionActivity)).AddFlags(ActivityFlags.NewTask)));
            // The list's row, not the drawer header's user name, which a channel's name can be.
            string position = null;
            // Polls until the adapter exists and a child row carries the name; position then holds
            // "group child", for example "0 1" for the second child of the first group, the form
            // the item command takes.
            Assert.True(host.WaitFor(() =>
            {
                var adapter = (SubscriptionItemListAdapter)(host.Top as SubscriptionActivity)?.FindViewById<ExpandableListView>(Resource.Id.listview).ExpandableListAdapter;
                // The outer loop stops once a position is set, but the inner loop runs through its
                // whole group, so a later duplicate name in the same group wins.
                for (int g = 0; adapter != null && g < adapter.GroupCount && position == null; g++)
                    for (int c = 0; c < adapter.GetChildrenCount(g); c++)
                        if (adapter.GetSubscriptionItemAt(g, c).Name == name)
                            position = g + " " + c;
                return position != null;
            }, 10000), host.Execute("tree"));
            host.Execute("item listview " + position);
            Assert.True(host.WaitFor(() => host.Top is RemoteContentActivity, 10000), host.Execute("screens"));
        }

        internal static void OpensInTheTagger(AppHost host, string listId, string match)
        {
            // The first row is always opened, so callers pass the name expected at the top of the
            // list.
            host.Execute("item " + listId + " 0");
            Assert.True(host.WaitFor(() => host.Screens.Any(s => s is TaggerActivity), 10000), host.Execute("screens"));
            var application = (RenmevikExpressApplication)host.Application;
            Assert.Equal(match, application.ApplicationController.ApplicationViewModel.TaggerViewModelConfiguration.PresenterItemDocument.Name);
            // The tagger's help pages come first; once they are closed the tagger shows the match.
            // Closing them stops the help (a setting of the app the tests share): it is given back.
            var settings = application.SettingsManager.EasyCaptureSettings;
            bool showHelp = settings.ShowHelp;
            for (int i = 0; i < 10 && host.Top is TaggerPromoCarouselActivity; i++)
                host.Execute("tap screen_action_button");
            Assert.True(host.WaitFor(() => host.Top is TaggerActivity, 10000), host.Execute("screens"));
            // The tagger's name label must show the match, so the document has reached the view
            // and not only the view model.
            Assert.True(SignedIn.WaitForTree(host, "TextView #NameLabel \"" + match + "\""), host.Execute("tree"));
            settings.ShowHelp = showHelp;
        }

        [Fact]
        public async Task ACollectionOfAnotherChannelListsItsTwoMatchesAndOpensOneInTheTagger()
        {
            await CreateClubAsync("remote-club@example.org");
            await SignedIn.CreateAccountAsync(m_backEnd, "remote-viewer@example.org");
            SignedIn.Run(m_backEnd, "remote-viewer@example.org", host =>
            {
                OpenSubscription(host, "Season of remote-club@example.org");
                // Semi-final is waited for and Final is then checked in a fresh tree, so both
                // matches must be listed.
                Assert.True(SignedIn.WaitForTree(host, "\"Semi-final\""), host.Execute("tree"));
                Assert.Contains("\"Final\"", host.Execute("tree"));
                OpensInTheTagger(host, "screen_list", "Final");
            });
        }

        [Fact]
        public async Task TheOwnChannelOpensFromTheSubscriptions()
        {
            // This helper's returned id is the viewer's own channel, so the collection and match
            // below belong to the signed-in user.
            long channel = await SignedIn.CreateAccountAsync(m_backEnd, "remote-owner@example.org");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "My games" }, "collectionId");
            // No scenes are given; only the listing is checked here, not the tagger.
            await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = "Training", Date = new DateTime(2026, 2, 1) }, "matchId");
            SignedIn.Run(m_backEnd, "remote-owner@example.org", host =>
            {
                // The own channel's row carries the user name, the case that makes
                // OpenSubscription search list rows rather than the whole tree.
                OpenSubscription(host, "remote-owner@example.org");
                Assert.True(SignedIn.WaitForTree(host, "\"Training\""), host.Execute("tree"));
            });
        }

        [Fact]
        public async Task TheFavoritesAreListedAndOneOpensInTheTagger()
        {
            var club = await CreateClubAsync("favorite-club@example.org");
            await SignedIn.CreateAccountAsync(m_backEnd, "favorite-fan@example.org");
            using (var http = new HttpClient())
            {
                // The token is requested for the fan, so the favorite is added to the fan's
                // account.
                var token = await (await http.PostAsJsonAsync(m_backEnd.Server.BaseUrl + "api/CreateSecurityToken", new { UserName = "favorite-fan@example.org", Password = "pw" })).Content.ReadFromJsonAsync<Dictionary<string, object>>();
                (await http.PostAsJsonAsync(m_backEnd.Server.BaseUrl + "api/AddMatchToFavorite", new { ChannelId = club.Channel, CollectionId = club.Collection, MatchId = club.Match, SecurityToken = token["securityToken"].ToString() })).EnsureSuccessStatusCode();
            }
            SignedIn.Run(m_backEnd, "favorite-fan@example.org", host =>
            {
                // The favorites are reached through the drawer's menu id.
                host.Execute("nav " + NavigationHelpers.FAVORITE_NAV_MENU_ID);
                Assert.True(host.WaitFor(() => host.Top is FavoritesActivity, 10000), host.Execute("screens"));
                Assert.True(SignedIn.WaitForTree(host, "\"Final\""), host.Execute("tree"));
                OpensInTheTagger(host, "screen_list", "Final");
            });
        }
    }
}
