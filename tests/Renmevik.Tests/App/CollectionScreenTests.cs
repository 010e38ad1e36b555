using System;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Media;
using Android.Widget;
using Java.Nio;
using Renmevik.Application.EasyCapture;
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
    /// local document published from the publish screen.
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

                Assert.Equal("final.mp4", m_backEnd.Server.Content.MatchesOf(collectionId).Single().Name);
            });
        }

        [Fact]
        public void ASharedDocumentsLinkDownloadsItIntoTheCollectionChosen()
        {
            Run("download-screen@example.org", (host, channelId) =>
            {
                long collectionId = Publish(host, channelId);
                var shared = new DCPReference(channelId, collectionId, m_backEnd.Server.Content.MatchesOf(collectionId).Single().Id);
                string link = new AppLinkBuilder("127.0.0.1").BuildCommandLink(AppLinkCommand.Download, shared);
                host.Run(() => host.Application.StartActivity(new Intent(host.Application, typeof(DownloadActivity)).SetData(Android.Net.Uri.Parse(link)).AddFlags(ActivityFlags.NewTask)));

                // The destination: a collection made from the choice's own button.
                host.Execute("tap neutral");
                host.Execute("type CreateCollection_CollectionNameEditText Downloads");
                host.Execute("tap positive");
                host.Execute("tap positive");

                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity && TxManager.Instance.LoadCollections().Single(c => c.Name == "Downloads").MatchIds.Count == 1, 30000), host.Execute("screens"));
                bool mediaAreLocal;
                Assert.Equal("final.mp4", TxManager.Instance.LoadMatch(TxManager.Instance.LoadCollections().Single(c => c.Name == "Downloads").MatchIds.Single(), out mediaAreLocal).Name);
            });
        }

        /// <summary>
        /// Publishes a video of the device's gallery, imported in the organizer, from the publish
        /// screen into a new collection of the channel; gives the collection.
        /// </summary>
        long Publish(AppHost host, long channelId)
        {
            long collectionId = m_backEnd.Server.Content.AddCollection(new BackEndServer.Collection { ChannelId = channelId, Name = "Highlights" }).Id;
            long[] before = TxManager.Instance.GetMatchIds().ToArray();
            host.Execute("tap OrganizerDocList_ActionButtonCameraRoll_image_button");
            host.Execute("pick " + MakeVideo("final.mp4"));
            Assert.True(host.WaitFor(() => host.Top is OrganizerActivity && TxManager.Instance.GetMatchIds().Count() == before.Length + 1, 20000), host.Execute("screens"));
            // As the organizer's publish action does with the selected documents.
            var applicationViewModel = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel;
            var match = (IPresenterItemMatch)applicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, TxManager.Instance.GetMatchIds().Except(before).Single()));
            applicationViewModel.PIMatchesToPublish = new[] { match };
            host.Run(() => host.Application.StartActivity(new Intent(host.Application, typeof(PublishActivity)).AddFlags(ActivityFlags.NewTask)));
            Assert.True(host.WaitFor(() => host.Top is PublishActivity publish && publish.FindViewById<ListView>(Resource.Id.screen_list).Count == 1, 10000), host.Execute("tree"));

            host.Execute("item screen_list 0");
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

        /// <summary>A video of the device's gallery (four seconds, in the Android stand-in's container).</summary>
        static string MakeVideo(string name)
        {
            string path = Path.Combine(Context.DataDirectory, "gallery", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var muxer = new MediaMuxer(path, MuxerOutputType.Mpeg4);
            int track = muxer.AddTrack(MediaFormat.CreateVideoFormat("video/avc", 1280, 720));
            muxer.Start();
            var info = new MediaCodec.BufferInfo();
            for (int frame = 0; frame < 100; frame++)
            {
                info.Set(0, 1, frame * 40000L, frame % 25 == 0 ? MediaCodecBufferFlags.KeyFrame : MediaCodecBufferFlags.None);
                muxer.WriteSampleData(track, ByteBuffer.Wrap(new[] { (byte)frame }), info);
            }
            muxer.Stop();
            muxer.Release();
            return path;
        }
    }
}
