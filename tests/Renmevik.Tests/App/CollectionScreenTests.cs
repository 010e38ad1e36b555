using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Android.Content;
using Renmevik.Application.EasyCapture;
using Renmevik.Common;
using Renmevik.Host;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The account's collections through the host, behind the licence gate, signed in with an
    /// account whose channel has a subscription: a collection made from the collections screen, a
    /// local document published from the organizer's selection (published again, no destination is
    /// picked until a row is), a shared document's link downloaded
    /// into a chosen collection (signed out, after the sign-in; its video then plays in the tagger;
    /// a match the server does not have ends with the app's message), a document moved to another
    /// collection.
    /// </summary>
    [Collection("BackEnd")]
    public class CollectionScreenTests
    {
        readonly BackEndFixture m_backEnd;

        public CollectionScreenTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public void ACollectionNamedInTheDialogIsStoredListedAndSentToTheChannel()
        {
            Run("collections-screen@example.org", (host, channelId) =>
            {
                host.Run(() => host.Application.StartActivity(new Intent(host.Application, typeof(CollectionActivity)).AddFlags(ActivityFlags.NewTask)));
                int before = TxManager.Instance.LoadCollections().Count;
                host.Execute("tap Add");
                // OK stays disabled without a name.
                host.Execute("tap positive");
                Assert.Equal(before, TxManager.Instance.LoadCollections().Count);

                host.Execute("type CreateCollection_CollectionNameEditText Away games");
                host.Execute("tap positive");

                LocalCollectionRecord stored = Assert.Single(TxManager.Instance.LoadCollections(), c => c.Name == "Away games");
                Assert.Contains("#CollectionItem_Name_text \"Away games\"", host.Execute("tree"));
                Func<long> remoteId = () => TxManager.Instance.LoadCollections().Single(c => c.Id == stored.Id).RemoteDBId;
                Assert.True(host.WaitFor(() => remoteId() > 0, 20000));
                Assert.Equal("Away games", m_backEnd.Server.Content.FindCollection(channelId, remoteId()).Name);
            });
        }

        [Fact]
        public void ALocalDocumentPublishedIntoAChannelCollectionReachesTheBackEnd()
        {
            Run("publish-screen@example.org", (host, channelId) =>
            {
                long collectionId = Publish(host, channelId);

                var match = m_backEnd.Server.Content.MatchesOf(collectionId).Single();
                Assert.Equal("final-" + channelId + ".mp4", match.Name);
                // The video and its thumbnail went up: the document names them at the server's
                // addresses, and its media size is the video's.
                XElement document = XElement.Parse(m_backEnd.Server.Synch.FindDocument(match.Id).SerializedDocument);
                XElement media = document.Descendants("Media").Single();
                using (var http = new HttpClient())
                {
                    foreach (string file in new[] { (string)media.Attribute("LocalURLRemote"), (string)media.Attribute("ThumbnailRemote") })
                    {
                        Assert.StartsWith(m_backEnd.Server.BaseUrl + "media/" + collectionId + "/", file);
                        Assert.NotEmpty(http.GetByteArrayAsync(file).Result);
                    }
                    Assert.Equal(http.GetByteArrayAsync((string)media.Attribute("LocalURLRemote")).Result.Length, (long)document.Attribute("OveralMediaSizeInBytes"));
                }

                // Published again, the screen starts with no destination: Publish waits for a row to be picked.
                OpenPublishScreen(host, match.Name);
                Assert.Contains("Button #screen_action_button \"Publish\" [disabled]", host.Execute("tree"));
                host.Execute("back");
            });
        }

        [Fact]
        public void APublishedMatchOpensFromTheServersScreensPlayingItsVideoWithItsKeyPosition()
        {
            Run("publish-remote@example.org", (host, channelId) =>
            {
                string name = "final-" + channelId + ".mp4";
                Publish(host, channelId, () => TagAKeyPosition(host));

                RemoteContentTests.OpenSubscription(host, "publish-remote@example.org");
                Assert.True(SignedIn.WaitForTree(host, "\"" + name + "\""), host.Execute("tree"));
                RemoteContentTests.OpensInTheTagger(host, "screen_list", name);
                var player = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel.VideoPlayerViewModel;
                // Its video, fetched from the server, plays, and its key position is listed.
                Assert.True(host.WaitFor(() => player.IsReady && player.CanTogglePlayPause, 20000), host.Execute("tree"));
                // By itself, else from the play button (a tap between the player's states is ignored).
                for (int i = 0; i < 10 && !host.WaitFor(() => player.VideoPosition > TimeConversion.SecondsToReferenceTime(1), 2000); i++)
                    if (player.CanTogglePlayPause && !player.IsPlaying)
                        host.Execute("tap TogglePlayPauseButton");
                Assert.True(player.VideoPosition > TimeConversion.SecondsToReferenceTime(1), host.Execute("tree"));
                Assert.Contains("\"Key position 1\"", host.Execute("tree"));
                // The key position (no duration) plays its moment when picked in the navigator.
                Assert.Equal("picked item 1 of match_navigator_list_view", host.Execute("item match_navigator_list_view 1"));
                Assert.Empty(host.Dialogs);
                Assert.Equal("Key position 1", player.SpecialSector.Name);
                // Its arrow comes with the match's document (loaded as for an edit, which the tagger
                // offers behind the remote-editing feature).
                var match = (Renmevik.Model.RemotePresenter.PIMatch)((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModelConfiguration.PresenterItemDocument;
                bool loaded = false;
                host.Run(() => loaded = match.LoadDocument());
                Assert.True(loaded);
                Assert.IsAssignableFrom<Renmevik.Model.Drawing.ILine>(Assert.Single(((Renmevik.Model.Presenter.IPresenterItemSegment)player.SpecialSector).GetViewDrawingDocument(0).Children));
            });
        }

        [Fact]
        public void ASharedDocumentsLinkDownloadsItIntoTheCollectionChosen()
        {
            Run("download-screen@example.org", (host, channelId) =>
            {
                long matchId = Download(host, Publish(host, channelId), "Downloads");

                bool mediaAreLocal;
                Document downloaded = TxManager.Instance.LoadMatch(matchId, out mediaAreLocal);
                Assert.Equal("final-" + channelId + ".mp4", downloaded.Name);
                // With its video (its PreviewPD file), fetched into its own media folder.
                string video = downloaded.Scenes.Single().DeviceTracks.Single().MediaList.Single().Media.PreviewPDURL;
                Assert.Equal(Path.Combine(TxManager.Instance.MediaBasePath, downloaded.MediaRootDir), Path.GetDirectoryName(video));
                Assert.True(File.Exists(video));
            });
        }

        [Fact]
        public void ADocumentMovedFromTheOrganizerLeavesItsCollectionForTheOneChosen()
        {
            Run("move-screen@example.org", (host, channelId) =>
            {
                long matchId = Download(host, Publish(host, channelId), "Inbox");
                var lister = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                host.Execute("hold OrganizerDocList_DocList_GridView " + lister.PresenterItemList.ToList().FindIndex(i => i.Id == matchId));
                Assert.Equal("picked Move to", host.Execute("menu 23"));
                host.Execute("tap neutral");
                host.Execute("type CreateCollection_CollectionNameEditText Scouting");
                host.Execute("tap positive");
                host.Execute("tap positive");

                Assert.Equal(new[] { matchId }, TxManager.Instance.LoadCollections().Single(c => c.Name == "Scouting").MatchIds);
                Assert.Empty(TxManager.Instance.LoadCollections().Single(c => c.Name == "Inbox").MatchIds);
            });
        }

        [Fact]
        public void ADownloadLinkTappedSignedOutSignsInAndBringsTheVideoThatPlaysInTheTagger()
        {
            const string userName = "download-link@example.org";
            long channelId = SignedIn.CreateAccountAsync(m_backEnd, userName).Result;
            DCPReference shared = PublishFromAnotherDeviceAsync(userName, channelId).Result;
            SharedApp.Run(m_backEnd, host =>
            {
                Assert.Equal("link handed to DownloadActivity", host.Execute("link " + new AppLinkBuilder("127.0.0.1").BuildCommandLink(AppLinkCommand.Download, shared)));
                Assert.True(host.WaitFor(() => host.Top is Renmevik.MonoDroidControl.Activities.SignInActivity, 10000), host.Execute("screens"));
                host.Execute("type signin_username " + userName);
                host.Execute("type signin_password pw");
                host.Execute("tap signin_button");
                try
                {
                    Assert.True(host.WaitFor(() => host.Top is DownloadActivity && host.Dialogs.Any(), 10000), host.Execute("screens"));
                    long matchId = ChooseDestination(host, "Away");
                    var lister = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                    Assert.True(host.WaitFor(() => lister.PresenterItemList.Any(i => i.Id == matchId), 10000));
                    // The synchronization sends it into the collection chosen, as the device's own document (locked meanwhile).
                    var match = (IPresenterItemMatch)lister.PresenterItemList.Single(i => i.Id == matchId);
                    Func<long> away = () => TxManager.Instance.LoadCollections().Single(c => c.Name == "Away").RemoteDBId;
                    Assert.True(host.WaitFor(() => away() > 0 && m_backEnd.Server.Content.MatchesOf(away()).Any(m => m.Name == "Away match") && !match.IsLocked, 30000));
                    OpensFromTheOrganizerAndPlays(host, matchId);
                    // Closed as a user does, back to the organizer (the tagger's view model is then closed).
                    host.Execute("back");
                    Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 10000), host.Execute("screens"));
                }
                finally
                {
                    host.Run(() => ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LoginViewModel.Logout());
                }
            });
        }

        [Fact]
        public void ADownloadedMatchWithAKeyPositionOpensFromTheOrganizerAndPlaysInTheSameSession()
        {
            Run("download-tagged@example.org", (host, channelId) =>
            {
                long matchId = Download(host, Publish(host, channelId, () => TagAKeyPosition(host)), "Tagged");

                // Listed as the download hands it on, its key position's sector has its view model.
                OpensFromTheOrganizerAndPlays(host, matchId);
                Assert.Contains("\"Key position 1\"", host.Execute("tree"));
            });
        }

        [Fact]
        public void AVideoSynchronizedFromAnotherDeviceOfTheAccountPlaysFromTheOrganizer()
        {
            const string userName = "synchronized-video@example.org";
            long channelId = SignedIn.CreateAccountAsync(m_backEnd, userName).Result;
            PublishFromAnotherDeviceAsync(userName, channelId, true).Wait();
            SignedIn.Run(m_backEnd, userName, host =>
            {
                // Synchronized from the organizer's synchronization status: the collection comes
                // with the document, and its video's PreviewPD file.
                // (its button waits while a synchronization runs).
                Assert.Equal("picked Synchronization", host.Execute("menu 11"));
                Assert.True(host.WaitFor(() => !host.Execute("tree").Contains("\"Synchronize\" [disabled]"), 30000), host.Execute("tree"));
                host.Execute("tap neutral");
                Func<LocalCollectionRecord> cloud = () => TxManager.Instance.LoadCollections().SingleOrDefault(c => c.Name == "Cloud");
                Assert.True(host.WaitFor(() => cloud()?.MatchIds.Count == 1, 30000), host.Execute("tree"));
                host.Execute("tap negative");
                // Listed in the open My Videos.
                Assert.True(SignedIn.WaitForTree(host, "#OrganizerDocItem_Name_text \"Away match\""), host.Execute("tree"));
                // Its videos listed from the collections screen.
                host.Run(() => host.Application.StartActivity(new Intent(host.Application, typeof(CollectionActivity)).AddFlags(ActivityFlags.NewTask)));
                Assert.True(SignedIn.WaitForTree(host, "#CollectionItem_Name_text \"Cloud\""), host.Execute("tree"));
                // A row shown again under the tap takes no click (no position yet): tapped until the organizer opens.
                Func<string> tapCloud = () => host.Execute("item ItemCollList " + Regex.Matches(host.Execute("tree"), "CollectionItem_Name_text \"(.*)\"").Select(m => m.Groups[1].Value).ToList().IndexOf("Cloud"));
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity || tapCloud() != null && host.WaitFor(() => host.Top is OrganizerActivity, 2000), 12000), host.Execute("screens"));
                var lister = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                long matchId = cloud().MatchIds.Single();
                Assert.True(host.WaitFor(() => lister.PresenterItemList.Any(i => i.Id == matchId && !((IPresenterItemMatch)i).IsLocked), 30000));
                OpensFromTheOrganizerAndPlays(host, matchId);
            });
        }

        [Fact]
        public void ASignedInDevicesColdStartBringsDownWhatAnotherDeviceSynchronized()
        {
            const string userName = "cold-start@example.org";
            long channelId = SignedIn.CreateAccountAsync(m_backEnd, userName).Result;
            // The device runs the app's host program in a process of its own, as a cold start does.
            string device = Path.Combine(Path.GetTempPath(), "renmevik-cold-start-" + Path.GetRandomFileName());
            Assert.Matches("OrganizerActivity \\(Resumed\\)", RunDevice(device, "LicenseRequired", new[] { "tap license_required_signin_button", "type signin_username " + userName, "type signin_password pw", "tap signin_button" }, "OrganizerActivity \\(Resumed\\)", "screens"));
            PublishFromAnotherDeviceAsync(userName, channelId, true).Wait();

            // Started again, signed in: with no Synchronize tapped, the collections screen lists the
            // other device's collection with its video (opened again if the automatic login's answer
            // brought the organizer back over it).
            const string cloud = "CollectionItem_Name_text \"Cloud\"\n *TextView #CollectionItem_VideosCount_text \"1 video\"";
            Assert.Matches(cloud, RunDevice(device, "Organizer", new string[0], cloud, "nav My Collections", "tree"));
        }

        [Fact]
        public void ADownloadLinkToAMatchTheServerDoesNotHaveEndsWithTheMessage()
        {
            Run("download-missing@example.org", (host, channelId) =>
            {
                host.Execute("link " + new AppLinkBuilder("127.0.0.1").BuildCommandLink(AppLinkCommand.Download, new DCPReference(channelId, 404, 404)));
                NewDestination(host, "Missing");

                Assert.True(SignedIn.WaitForTree(host, "message \"You do not have the rights to download this video.\""), host.Execute("tree"));
                host.Execute("tap negative");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 10000), host.Execute("screens"));
                Assert.Empty(TxManager.Instance.LoadCollections().Single(c => c.Name == "Missing").MatchIds);
            });
        }

        /// <summary>A key position with an arrow, tagged in the tagger open on the match.</summary>
        static void TagAKeyPosition(AppHost host)
        {
            var tagger = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel;
            Assert.True(host.WaitFor(() => tagger.VideoPlayerViewModel.IsReady, 10000), host.Execute("tree"));
            host.Execute("tap SectorEditorButton");
            host.Execute("item playerDrawingTools " + tagger.DrawingViewModel.DrawingTools.IndexOf(tagger.DrawingViewModel.SmartArrowDrawingTool));
            host.Execute("drag playerVideoContainer 100 700 500 900");
            host.Execute("back");
            host.Execute("back");
        }

        /// <summary>Taps the local match in the organizer (past the tagger's help pages); its video plays in the tagger.</summary>
        static void OpensFromTheOrganizerAndPlays(AppHost host, long matchId)
        {
            var lister = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
            host.Execute("item OrganizerDocList_DocList_GridView " + lister.PresenterItemList.ToList().FindIndex(i => i.Id == matchId));
            for (int i = 0; i < 10 && host.WaitFor(() => host.Top is TaggerPromoCarouselActivity, 2000); i++)
                host.Execute("tap screen_action_button");
            Assert.True(host.WaitFor(() => host.Top is TaggerActivity, 10000), host.Execute("screens"));
            var player = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel.VideoPlayerViewModel;
            Assert.True(host.WaitFor(() => player.IsReady && player.CanTogglePlayPause, 20000), host.Execute("tree"));
            // It plays: by itself, else from the play button (a tap between the player's states is ignored).
            for (int i = 0; i < 10 && !host.WaitFor(() => player.VideoPosition > 0, 2000); i++)
                if (player.CanTogglePlayPause && !player.IsPlaying)
                    host.Execute("tap TogglePlayPauseButton");
            Assert.True(player.VideoPosition > 0, host.Execute("tree"));
        }

        /// <summary>
        /// Sends a document with its video into a new collection of the channel as a device of the
        /// account publishes it (the video PUT to the media storage, the document synchronized),
        /// or into a collection that the device's synchronization made (synchronized); gives the
        /// match.
        /// </summary>
        async Task<DCPReference> PublishFromAnotherDeviceAsync(string userName, long channelId, bool synchronized = false)
        {
            using (var http = new HttpClient())
            {
                var signIn = await (await http.PostAsJsonAsync(m_backEnd.Server.BaseUrl + "api/CreateSecurityToken", new { UserName = userName, Password = "pw" })).Content.ReadFromJsonAsync<Dictionary<string, object>>();
                long collectionId = synchronized
                    ? long.Parse((await (await http.PostAsJsonAsync(m_backEnd.Server.BaseUrl + "api/AddSynchronizedCollection", new { ChannelId = channelId, Collection = new { Name = "Cloud", ModifiedDate = DateTime.UtcNow }, SecurityToken = signIn["securityToken"].ToString() })).Content.ReadFromJsonAsync<Dictionary<string, object>>())["collectionId"].ToString())
                    : await m_backEnd.AdminAsync("collections", new { ChannelId = channelId, Name = "Away games" }, "collectionId");
                string video = m_backEnd.Server.BaseUrl + "media/" + collectionId + "/away/away.mp4";
                var media = new Media { OriginalFilename = "away.mp4", PreviewPDURL = video, VideoProperties = new MediaProperties { Duration = 40000000, Width = 1280, Height = 720, FrameRateNumerator = 25, FrameRateDenominator = 1 } };
                var document = new Document { Name = "Away match", MediaRootDir = video.Replace("away.mp4", "") };
                document.Medias.Add(media);
                document.AddScene(new Scene { Id = 1, ReferenceId = 1, Name = "Away match", DeviceTracks = new DeviceTrackList { new DeviceTrack { MediaList = { new TrimmedMedia(media) } } } });
                var xml = new StringWriter();
                using (var writer = XmlWriter.Create(xml))
                    document.WriteXml(writer);
                var put = new HttpRequestMessage(HttpMethod.Put, video) { Content = new ByteArrayContent(File.ReadAllBytes(OrganizerTests.MakeVideo("away.mp4"))) };
                put.Headers.Add("X-Security-Token", signIn["securityToken"].ToString());
                (await http.SendAsync(put)).EnsureSuccessStatusCode();
                var sent = await http.PostAsJsonAsync(m_backEnd.Server.BaseUrl + "api/SynchronizeDocument", new { SerializedDocument = xml.ToString(), SecurityToken = signIn["securityToken"].ToString(), DirectMediaUpload = true });
                var answer = await sent.EnsureSuccessStatusCode().Content.ReadFromJsonAsync<Dictionary<string, object>>();
                return new DCPReference(channelId, collectionId, long.Parse(answer["documentId"].ToString()));
            }
        }

        /// <summary>
        /// Runs the app's host program as the device of the folder (its data and settings there):
        /// types the commands once its first screen shows, then the poll's until what it printed
        /// matches the pattern (30 s at most each), and quits; gives what it printed.
        /// </summary>
        string RunDevice(string device, string firstScreen, string[] commands, string pattern, params string[] poll)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + typeof(AppHost).Assembly.Location + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["RENMEVIK_SERVER_URL"] = m_backEnd.Server.BaseUrl;
            start.Environment["XDG_DATA_HOME"] = Path.Combine(device, "settings");
            // The Android stand-in's data folder is under the temporary one.
            start.Environment["TMPDIR"] = device;
            var output = new StringBuilder();
            using (var app = Process.Start(start))
            {
                app.OutputDataReceived += (sender, e) => { lock (output) output.Append(e.Data).Append('\n'); };
                app.BeginOutputReadLine();
                Func<string, string[], bool> printed = (text, typed) =>
                {
                    for (var end = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < end; System.Threading.Thread.Sleep(200))
                    {
                        lock (output)
                            if (Regex.IsMatch(output.ToString(), text))
                                return true;
                        foreach (string command in typed)
                            app.StandardInput.WriteLine(command);
                    }
                    return false;
                };
                if (printed(firstScreen + "Activity \\(Resumed\\)", new[] { "screens" }))
                {
                    foreach (string command in commands)
                        app.StandardInput.WriteLine(command);
                    printed(pattern, poll);
                }
                app.StandardInput.WriteLine("quit");
                if (!app.WaitForExit(10000))
                    app.Kill();
                lock (output)
                    return output.ToString();
            }
        }

        /// <summary>
        /// Downloads the document published into the channel collection through its shared link
        /// into a new local collection made from the destination choice; gives the local match.
        /// </summary>
        long Download(AppHost host, long collectionId, string destination)
        {
            long channelId = m_backEnd.Server.Content.FindCollection(collectionId).ChannelId;
            var shared = new DCPReference(channelId, collectionId, m_backEnd.Server.Content.MatchesOf(collectionId).Single(m => m.Name == "final-" + channelId + ".mp4").Id);
            Assert.Equal("link handed to DownloadActivity", host.Execute("link " + new AppLinkBuilder("127.0.0.1").BuildCommandLink(AppLinkCommand.Download, shared)));
            return ChooseDestination(host, destination);
        }

        /// <summary>
        /// The download's destination: a collection made from the choice's own button; gives the
        /// local match once the organizer shows it.
        /// </summary>
        long ChooseDestination(AppHost host, string destination)
        {
            NewDestination(host, destination);
            Assert.True(host.WaitFor(() => host.Top is OrganizerActivity && TxManager.Instance.LoadCollections().Single(c => c.Name == destination).MatchIds.Count == 1, 30000), host.Execute("screens"));
            return TxManager.Instance.LoadCollections().Single(c => c.Name == destination).MatchIds.Single();
        }

        /// <summary>The download's destination chosen: a collection made from the choice's own button.</summary>
        static void NewDestination(AppHost host, string destination)
        {
            host.Execute("tap neutral");
            host.Execute("type CreateCollection_CollectionNameEditText " + destination);
            host.Execute("tap positive");
            host.Execute("tap positive");
        }

        /// <summary>The organizer's video of that name published on RenmevikTV: the publish screen listing the channel's Highlights.</summary>
        static void OpenPublishScreen(AppHost host, string name)
        {
            var lister = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
            host.Execute("hold OrganizerDocList_DocList_GridView " + lister.PresenterItemList.ToList().FindIndex(i => i.Name == name));
            Assert.Equal("picked Publish on RenmevikTV", host.Execute("menu 22"));
            Assert.True(host.WaitFor(() => host.Top is PublishActivity, 10000) && SignedIn.WaitForTree(host, "\"Highlights\""), host.Execute("tree"));
        }

        /// <summary>
        /// Publishes a video of the device's gallery, imported in the organizer, from the publish
        /// screen into a new collection of the channel; gives the collection.
        /// </summary>
        long Publish(AppHost host, long channelId, Action tag = null)
        {
            long collectionId = m_backEnd.Server.Content.AddCollection(new BackEndServer.Collection { ChannelId = channelId, Name = "Highlights" }).Id;
            var lister = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
            string name = "final-" + channelId + ".mp4";
            host.Execute("tap OrganizerDocList_ActionButtonPlus_image_button");
            host.Execute("tap OrganizerDocList_ActionButtonCameraRoll_image_button");
            host.Execute("pick " + OrganizerTests.MakeVideo(name));
            Assert.True(host.WaitFor(() => host.Top is OrganizerActivity && lister.PresenterItemList.Any(i => i.Name == name), 20000), host.Execute("screens"));
            if (tag != null)
            {
                host.Execute("item OrganizerDocList_DocList_GridView " + lister.PresenterItemList.ToList().FindIndex(i => i.Name == name));
                for (int i = 0; i < 10 && !(host.Top is TaggerActivity); i++)
                    host.Execute(host.Top is TaggerPromoCarouselActivity ? "tap screen_action_button" : "wait 200");
                tag();
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
            }
            OpenPublishScreen(host, name);
            // The device's collections may be sent to the channel too: the new one is picked by its name.
            var rows = Regex.Matches(host.Execute("tree"), "CollectionItem_Name_text \"(.*)\"").Select(m => m.Groups[1].Value).ToList();
            host.Execute("item screen_list " + rows.IndexOf("Highlights"));
            host.Execute("tap screen_action_button");

            Assert.True(host.WaitFor(() => m_backEnd.Server.Content.MatchesOf(collectionId).Any(), 30000));
            return collectionId;
        }

        /// <summary>
        /// Signs in from the license screen with an account whose channel has a subscription and
        /// runs the test from the organizer; signs out at its end.
        /// </summary>
        void Run(string userName, Action<AppHost, long> test)
        {
            long channelId = m_backEnd.CreateAccountAsync(userName, "pw").Result;
            m_backEnd.AdminAsync("channels", new { ChannelId = channelId, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 1000, CurrentQuotaInMB = 0 }, "channelId").Wait();
            SharedApp.Run(m_backEnd, host =>
            {
                host.Execute("tap license_required_signin_button");
                host.Execute("type signin_username " + userName);
                host.Execute("type signin_password pw");
                host.Execute("tap signin_button");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity && Renmevik.Library.Synchronization.SynchronizationScheduler.Instance.myRenmevikSubscription.IsValid, 10000), host.Execute("screens"));
                try
                {
                    test(host, channelId);
                }
                finally
                {
                    host.Run(() => ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LoginViewModel.Logout());
                }
            });
        }
    }
}
