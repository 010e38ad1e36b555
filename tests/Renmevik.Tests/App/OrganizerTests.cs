/*
 * Exercises the organizer screen of the shared, licence-gated app through the host. The tests
 * import device videos through the plus button's source buttons, open a document in the tagger,
 * delete one by long press, and check which source buttons show. Before each test body, Run starts
 * the organizer and waits for it. MakeVideo writes small MP4 files into the data directory, and
 * the host's pick command hands them to the gallery or camera request. Checks look both at the
 * screen (view texts, the lister view model's items) and at TxManager's stored matches.
 */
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
using Renmevik.Model.LocalPresenter;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The organizer (the videos of the device) through the host, behind the licence gate: videos
    /// of the device's gallery or camera become local documents, a document opens in the tagger.
    /// </summary>
    [Collection("BackEnd")]
    public class OrganizerTests
    {
        readonly BackEndFixture m_backEnd;

        public OrganizerTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public void TwoVideosPickedInTheGalleryBecomeTwoStoredMatches()
        {
            Run(host =>
            {
                // The store is shared with other tests, so only ids added after this snapshot are
                // compared.
                var before = TxManager.Instance.GetMatchIds();
                string[] videos = { MakeVideo("first.mp4"), MakeVideo("second.mp4") };
                host.Execute("tap OrganizerDocList_ActionButtonPlus_image_button");
                host.Execute("tap OrganizerDocList_ActionButtonCameraRoll_image_button");
                // One pick answers the ActionGetContent request the gallery button started, with
                // both files at once.
                Assert.Equal("answered " + Intent.ActionGetContent + " with 2 file(s)", host.Execute("pick " + string.Join(" ", videos)));

                // The expected label is the earlier count plus two; for example, 3 stored matches
                // before gives "5 videos".
                string count = (before.Count + 2) + " videos";
                // Twenty seconds are allowed because the import finishes only some time after the
                // organizer is back on top.
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity organizer && organizer.FindViewById<TextView>(Resource.Id.OrganizerDocList_NbVideos_text).Text == count, 20000), host.Execute("tree"));
                // The store's library path must lie under the same data directory the test videos
                // are written to.
                Assert.StartsWith(Context.DataDirectory, TxManager.Instance.LibraryPath);
                bool mediaAreLocal;
                // Each imported match is named after its file; the names are sorted so the order
                // of the store's ids does not matter.
                var names = TxManager.Instance.GetMatchIds().Except(before).Select(id => TxManager.Instance.LoadMatch(id, out mediaAreLocal).Name).OrderBy(n => n);
                Assert.Equal(new[] { "first.mp4", "second.mp4" }, names);
            });
        }

        [Fact]
        public void TappingADocumentOpensItInTheTagger()
        {
            Run(host =>
            {
                var lister = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                host.Execute("tap OrganizerDocList_ActionButtonPlus_image_button");
                host.Execute("tap OrganizerDocList_ActionButtonVideoCamera_image_button");
                host.Execute("pick " + MakeVideo("recorded.mp4"));
                // The wait is on the lister's items as well as the screen, since the new document
                // shows up there only after the import.
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity && lister.PresenterItemList.Any(i => i.Name == "recorded.mp4"), 20000), host.Execute("tree"));

                // The item command takes a grid position, found as the index of the name in the
                // lister's current list.
                host.Execute("item OrganizerDocList_DocList_GridView " + lister.PresenterItemList.ToList().FindIndex(i => i.Name == "recorded.mp4"));

                Assert.True(host.WaitFor(() => host.Screens.Any(s => s is TaggerActivity), 10000), host.Execute("screens"));
                var applicationViewModel = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel;
                Assert.Equal("recorded.mp4", applicationViewModel.TaggerViewModelConfiguration.PresenterItemDocument.Name);
                // Closed as a user does (the tagger's help pages seen to their end, then back): finishing
                // the tagger otherwise leaves its view model open and its match selected in the organizer.
                for (int i = 0; i < 10 && host.Top is TaggerPromoCarouselActivity; i++)
                    host.Execute("tap screen_action_button");
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 10000), host.Execute("screens"));
            });
        }

        [Fact]
        public void ADocumentSelectedByALongPressIsDeletedFromTheStore()
        {
            Run(host =>
            {
                var lister = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                host.Execute("tap OrganizerDocList_ActionButtonPlus_image_button");
                host.Execute("tap OrganizerDocList_ActionButtonCameraRoll_image_button");
                host.Execute("pick " + MakeVideo("unwanted.mp4"));
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity && lister.PresenterItemList.Any(i => i.Name == "unwanted.mp4"), 20000), host.Execute("tree"));
                // The count is taken after the import, so the delete is measured on its own; for
                // example, 7 ids must become 6.
                int count = TxManager.Instance.GetMatchIds().Count;

                // A long press on the item opens its menu; Delete is then picked and the
                // confirmation answered positively.
                host.Execute("hold OrganizerDocList_DocList_GridView " + lister.PresenterItemList.ToList().FindIndex(i => i.Name == "unwanted.mp4"));
                Assert.Equal("picked Delete", host.Execute("menu Delete"));
                Assert.Equal("tapped positive", host.Execute("tap positive"));

                Assert.True(host.WaitFor(() => !lister.PresenterItemList.Any(i => i.Name == "unwanted.mp4"), 10000), host.Execute("tree"));
                bool mediaAreLocal;
                Assert.Equal(count - 1, TxManager.Instance.GetMatchIds().Count);
                Assert.DoesNotContain("unwanted.mp4", TxManager.Instance.GetMatchIds().Select(id => TxManager.Instance.LoadMatch(id, out mediaAreLocal).Name));
            });
        }

        [Fact]
        public void TheSourceButtonsShowAfterThePlusAndLiveReplayNotWithoutTheActivation()
        {
            Run(host =>
            {
                var organizer = (OrganizerActivity)host.Top;
                int[] sources = { Resource.Id.OrganizerDocList_ActionButtonRemoteCamera_image_button, Resource.Id.OrganizerDocList_ActionButtonVideoCamera_image_button, Resource.Id.OrganizerDocList_ActionButtonCameraRoll_image_button };
                int liveReplay = Resource.Id.OrganizerDocList_ActionButtonLiveReplay_image_button;
                // Before plus is tapped, no source button and no live replay is shown, and the
                // host answers a tap on a hidden view with an error instead of tapping it.
                Assert.All(sources.Append(liveReplay), id => Assert.False(organizer.FindViewById(id).IsShown, host.Execute("tree")));
                Assert.Equal("error: OrganizerDocList_ActionButtonLiveReplay_image_button is not shown", host.Execute("tap OrganizerDocList_ActionButtonLiveReplay_image_button"));

                host.Execute("tap OrganizerDocList_ActionButtonPlus_image_button");
                Assert.All(sources, id => Assert.True(organizer.FindViewById(id).IsShown, host.Execute("tree")));
                // Live replay stays hidden even with the sources open, because the activation it
                // needs is absent.
                Assert.False(organizer.FindViewById(liveReplay).IsShown, host.Execute("tree"));
                Assert.Equal("error: OrganizerDocList_ActionButtonLiveReplay_image_button is not shown", host.Execute("tap OrganizerDocList_ActionButtonLiveReplay_image_button"));
                // Plus is tapped again to hide the sources, so the shared app is left with them
                // closed for the next test.
                host.Execute("tap OrganizerDocList_ActionButtonPlus_image_button");
            });
        }

        /// <summary>Opens the organizer behind the gate (the app shared by the host tests) and runs the test on it.</summary>
        void Run(Action<AppHost> test)
        {
            SharedApp.Run(m_backEnd, host =>
            {
                // host.Run starts the activity from the application context, where Android
                // requires the NewTask flag.
                host.Run(() => host.Application.StartActivity(new Intent(host.Application, typeof(OrganizerActivity)).AddFlags(ActivityFlags.NewTask)));
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 10000), host.Execute("screens"));
                test(host);
            });
        }

        /// <summary>A video of the device (four seconds, in the Android stand-in's container).</summary>
        internal static string MakeVideo(string name)
        {
            // Videos go in a gallery folder of the data directory, which is created if missing.
            string path = Path.Combine(Context.DataDirectory, "gallery", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // One 1280x720 AVC track gets 100 samples of a single byte each, the frame's index, so
            // only the container's timing matters.
            var muxer = new MediaMuxer(path, MuxerOutputType.Mpeg4);
            int track = muxer.AddTrack(MediaFormat.CreateVideoFormat("video/avc", 1280, 720));
            muxer.Start();
            var info = new MediaCodec.BufferInfo();
            for (int frame = 0; frame < 100; frame++)
            {
                // Presentation times step by 40000 microseconds, so frame 99 sits at 3960000 and
                // the file spans four seconds. Every 25th frame (0, 25, 50, 75) is flagged as a
                // key frame, one per second.
                info.Set(0, 1, frame * 40000L, frame % 25 == 0 ? MediaCodecBufferFlags.KeyFrame : MediaCodecBufferFlags.None);
                muxer.WriteSampleData(track, ByteBuffer.Wrap(new[] { (byte)frame }), info);
            }
            // Stop finishes the file before Release frees the muxer, so the import can read it.
            muxer.Stop();
            muxer.Release();
            return path;
        }
    }
}
