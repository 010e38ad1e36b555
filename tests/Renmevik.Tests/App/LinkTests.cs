/*
 * Checks what the running, signed-in app does when it is handed a share link of its web address or
 * a tapped push notification. CreateClubAsync builds the test content through the back-end
 * fixture's admin calls. ShareLinkAsync fetches a link over HTTP the way the owner would get one:
 * first a security token, then the limited sharing URL for a content reference. A collection link
 * must land on the remote content screen listing its match, and a match link or a notification
 * must open that match in the tagger. Content without rights must bring the same alert over the
 * organizer on every try.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Renmevik.Application.EasyCapture;
using Renmevik.Host;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// What a device hands the running app: a tapped link of the app's web address (a collection's
    /// and a match's share links) and a tapped push notification about a match.
    /// </summary>
    [Collection("BackEnd")]
    public class LinkTests
    {
        readonly BackEndFixture m_backEnd;

        public LinkTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>A club's public collection with a match (a scene and a segment); gives its channel, collection and match.</summary>
        async Task<(long Channel, long Collection, long Match)> CreateClubAsync(string userName, string collectionName, string matchName)
        {
            // The account's id serves as the channel id of the collection and match created next.
            long channel = await m_backEnd.CreateAccountAsync(userName, "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = collectionName, IsPublic = true }, "collectionId");
            // A single scene holds a single segment whose cue range lies inside the scene's own
            // range.
            long match = await m_backEnd.AdminAsync("matches", new
            {
                ChannelId = channel, CollectionId = collection, Name = matchName, Date = new DateTime(2026, 5, 1),
                Scenes = new[] { new { MediaPath = "match.mp4", CueIn = 0, CueOut = 600000000, Segments = new[] { new { Name = "Goal", CueIn = 10000000, CueOut = 50000000 } } } },
            }, "matchId");
            return (channel, collection, match);
        }

        /// <summary>The owner's share link of the content (the back-end's invitation link).</summary>
        async Task<string> ShareLinkAsync(string owner, long channel, long collection, long match)
        {
            using (var http = new HttpClient())
            {
                // The sign-in reply is read as a loose dictionary, and only its securityToken
                // entry is used, as the token of the sharing request.
                var signIn = await (await http.PostAsJsonAsync(m_backEnd.Server.BaseUrl + "api/CreateSecurityToken", new { UserName = owner, Password = "pw" })).Content.ReadFromJsonAsync<System.Collections.Generic.Dictionary<string, object>>();
                // The content reference names channel, collection and match; the collection-link
                // test passes 0 as the match to share the collection itself.
                var response = await http.PostAsJsonAsync(m_backEnd.Server.BaseUrl + "api/GetLimitedSharingUrl", new { ContentReference = new { PoolId = channel, CollectionId = collection, MatchId = match }, SecurityToken = signIn["securityToken"].ToString() });
                // The reply body is the link itself, read as a JSON string.
                return await response.Content.ReadFromJsonAsync<string>();
            }
        }

        static string TaggerDocument(AppHost host)
        {
            // The null-conditional reads give null while no tagger configuration or document is
            // set, so a WaitFor on this name keeps polling instead of throwing.
            return ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModelConfiguration?.PresenterItemDocument?.Name;
        }

        [Fact]
        public async Task ACollectionLinkOpensTheCollectionAndAMatchLinkOpensTheMatchInTheTagger()
        {
            var club = await CreateClubAsync("link-club@example.org", "Linked season", "Linked final");
            string collectionLink = await ShareLinkAsync("link-club@example.org", club.Channel, club.Collection, 0);
            string matchLink = await ShareLinkAsync("link-club@example.org", club.Channel, club.Collection, club.Match);
            await SignedIn.CreateAccountAsync(m_backEnd, "link-viewer@example.org");
            SignedIn.Run(m_backEnd, "link-viewer@example.org", host =>
            {
                // The link first reaches the splash screen, and the remote content screen comes
                // only after it, hence the wait.
                Assert.Equal("link handed to SplashScreenActivity", host.Execute("link " + collectionLink));
                Assert.True(host.WaitFor(() => host.Top is RemoteContentActivity, 10000), host.Execute("screens"));
                Assert.True(SignedIn.WaitForTree(host, "\"Linked final\""), host.Execute("tree"));

                host.Execute("link " + matchLink);
                // The tagger is looked for anywhere in the stack, not on top, because its help
                // pages can cover it; the document name proves it got this match.
                Assert.True(host.WaitFor(() => host.Screens.Any(s => s is TaggerActivity) && TaggerDocument(host) == "Linked final", 10000), host.Execute("screens"));
            });
        }

        [Fact]
        public async Task ATappedNotificationOpensItsMatchInTheTagger()
        {
            var club = await CreateClubAsync("push-club@example.org", "Pushed season", "Pushed final");
            await SignedIn.CreateAccountAsync(m_backEnd, "push-fan@example.org");
            SignedIn.Run(m_backEnd, "push-fan@example.org", host =>
            {
                // dcpref carries channel, collection and match ids joined by slashes, the same
                // triple a match share link refers to.
                host.Execute("push title=New body=Final type=content dcpref=" + club.Channel + "/" + club.Collection + "/" + club.Match);
                Assert.Equal("tapped the notification", host.Execute("notification"));
                Assert.True(host.WaitFor(() => host.Screens.Any(s => s is TaggerActivity) && TaggerDocument(host) == "Pushed final", 10000), host.Execute("screens"));
            });
        }

        [Fact]
        public async Task ALinkOrANotificationWithoutRightsAlertsOnTheScreenThatStaysEveryTime()
        {
            long other = await m_backEnd.CreateAccountAsync("link-stranger@example.org", "pw");
            // No IsPublic is given, so the outsider signed in below has no rights to this
            // collection.
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = other, Name = "Not yours" }, "collectionId");
            await SignedIn.CreateAccountAsync(m_backEnd, "link-outsider@example.org");
            SignedIn.Run(m_backEnd, "link-outsider@example.org", host =>
            {
                // The splash the link goes to leaves as the organizer comes: the alert comes over the organizer.
                for (int i = 0; i < 6; i++)
                {
                    if (i % 2 == 0)
                        host.Execute("link " + m_backEnd.Server.BaseUrl + "Videos?CR=" + other + "%2F" + collection);
                    else
                    {
                        host.Execute("push title=Goal body=\"New video\" type=content dcpref=77/88/99");
                        var manager = Android.App.NotificationManager.FromContext(host.Application);
                        // Posted is read under a lock on itself, and the notification posted last
                        // must show the push body as its text.
                        lock (manager.Posted)
                            Assert.Equal("New video", manager.Posted.Values.Last().Text);
                        host.Execute("notification");
                    }
                    Assert.True(SignedIn.WaitForTree(host, "message \"You do not have the rights to open this shared link.\""), host.Execute("screens"));
                    Assert.True(host.Top is OrganizerActivity, host.Execute("screens"));
                    // The alert is dismissed before the next round, so that round's wait cannot be
                    // met by the previous alert.
                    host.Execute("tap negative");
                }
            });
        }
    }
}
