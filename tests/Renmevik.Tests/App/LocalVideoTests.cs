using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Renmevik.Application.EasyCapture;
using Renmevik.Host;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// Videos picked on the device, signed in with a subscribed account: in the device's own
    /// collection, moved to a collection of the channel and synchronized to the back-end; a
    /// collection of the channel shared by its link, a video of the device offered the move first.
    /// </summary>
    [Collection("BackEnd")]
    public class LocalVideoTests
    {
        readonly BackEndFixture m_backEnd;

        public LocalVideoTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public void APickedVideoOfTheDevicesCollectionMovedToACloudCollectionReachesTheBackEnd()
        {
            long channelId = SignedIn.CreateAccountAsync(m_backEnd, "local-move@example.org").Result;
            SignedIn.Run(m_backEnd, "local-move@example.org", host =>
            {
                long remoteId = AddCloudCollection(host, "Club " + channelId);
                host.Execute("back");
                long matchId = Pick(host, "move-" + channelId + ".mp4");
                Assert.Contains(matchId, TxManager.Instance.LoadCollections().Single(c => c.Id == PICollection.DefaultLocalCollectionId).MatchIds);

                host.Execute("hold OrganizerDocList_DocList_GridView " + Lister(host).FindIndex(i => i.Id == matchId));
                Assert.Equal("picked Move to", host.Execute("menu 23"));
                host.Execute("item listView " + Regex.Matches(host.Execute("tree"), "#CollectionItem_Name_text \"(.*)\"").Select(m => m.Groups[1].Value).ToList().IndexOf("Club " + channelId));
                Assert.DoesNotContain("\"Move\" [disabled]", host.Execute("tree"));
                host.Execute("tap positive");

                // The move asks for a synchronization, which sends the document into the collection.
                Assert.True(host.WaitFor(() => m_backEnd.Server.Synch.DocumentsOf(channelId).Any(d => !d.IsDeleted && d.CollectionIds.Contains(remoteId)), 30000));
            });
        }

        [Fact]
        public void ACloudCollectionIsSharedByItsLinkAndAVideoOfTheDeviceIsOfferedTheMove()
        {
            long channelId = SignedIn.CreateAccountAsync(m_backEnd, "local-share@example.org").Result;
            SignedIn.Run(m_backEnd, "local-share@example.org", host =>
            {
                string name = "Shared " + channelId;
                long remoteId = AddCloudCollection(host, name);
                // The row's ellipsis shows once the list knows the collection synchronized (the list
                // may be shown again meanwhile: tapped until its menu opens).
                string tapped = null, picked = null;
                Assert.True(host.WaitFor(() => EllipsisOf(host, name) >= 0 && (tapped = host.Execute("tap CollectionItem_Ellipsis_image " + EllipsisOf(host, name))) != null && (picked = host.Execute("menu Share")) == "picked Share", 10000), tapped + "\n" + picked + "\n" + host.Execute("tree"));
                Assert.True(host.WaitFor(() => SharedApp.HostLog.Contains("&CR=" + channelId + "%2F" + remoteId + Environment.NewLine), 10000), SharedApp.HostLog);

                host.Execute("back");
                long matchId = Pick(host, "share-" + channelId + ".mp4");
                host.Execute("hold OrganizerDocList_DocList_GridView " + Lister(host).FindIndex(i => i.Id == matchId));
                Assert.Equal("picked Share", host.Execute("menu 20"));
                Assert.True(SignedIn.WaitForTree(host, "dialog AlertDialog \"Not synchronized\""), host.Execute("tree"));
                host.Execute("tap negative");
            });
        }

        static List<IPresenterItem> Lister(AppHost host)
        {
            return ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel.PresenterItemList.ToList();
        }

        /// <summary>Makes a collection from the collections screen and waits until it is bound to the channel's; gives the channel's id of it.</summary>
        static long AddCloudCollection(AppHost host, string name)
        {
            host.Run(() => host.Application.StartActivity(new Intent(host.Application, typeof(CollectionActivity)).AddFlags(ActivityFlags.NewTask)));
            Assert.True(host.WaitFor(() => host.Top is CollectionActivity, 10000));
            host.Execute("tap Add");
            host.Execute("type CreateCollection_CollectionNameEditText " + name);
            host.Execute("tap positive");
            Func<long> remoteId = () => TxManager.Instance.LoadCollections().Single(c => c.Name == name).RemoteDBId;
            Assert.True(host.WaitFor(() => remoteId() > 0, 20000));
            return remoteId();
        }

        /// <summary>Picks a video with the organizer's camera roll button; gives its match.</summary>
        static long Pick(AppHost host, string name)
        {
            host.Execute("tap OrganizerDocList_ActionButtonPlus_image_button");
            host.Execute("tap OrganizerDocList_ActionButtonCameraRoll_image_button");
            host.Execute("pick " + OrganizerTests.MakeVideo(name));
            Assert.True(host.WaitFor(() => host.Top is OrganizerActivity && Lister(host).Any(i => i.Name == name), 20000), host.Execute("screens"));
            return Lister(host).Single(i => i.Name == name).Id;
        }

        /// <summary>Which of the shown ellipses of the collections screen is the named collection's; -1 when it shows none.</summary>
        static int EllipsisOf(AppHost host, string name)
        {
            string row = null;
            int shown = -1;
            foreach (string line in host.Execute("tree").Split('\n'))
            {
                Match match = Regex.Match(line, "#CollectionItem_Name_text \"(.*)\"");
                if (match.Success)
                    row = match.Groups[1].Value;
                else if (line.Contains("#CollectionItem_Ellipsis_image") && !line.Contains("[invisible]"))
                {
                    shown++;
                    if (row == name)
                        return shown;
                }
            }
            return -1;
        }
    }
}
