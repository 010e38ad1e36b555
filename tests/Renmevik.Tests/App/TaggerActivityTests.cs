using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Media;
using Java.Nio;
using Renmevik.Application.EasyCapture;
using Renmevik.Common;
using Renmevik.Host;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The tagger and live replay screens through the host, begun behind the licence gate at the
    /// organizer, which opens them as a tap on a document or on the live replay button does.
    /// </summary>
    [Collection("BackEnd")]
    public class TaggerActivityTests
    {
        readonly BackEndFixture m_backEnd;

        public TaggerActivityTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>A clip of 320x240 at 25 frames a second (60 s unless told), in the Android stand-in's container; with sound, 8 kHz mono 16-bit PCM beside it (the stand-in's codecs pass samples through).</summary>
        internal static void WriteClip(string path, bool sound = false, int seconds = 60)
        {
            var muxer = new MediaMuxer(path, MuxerOutputType.Mpeg4);
            int videoTrack = muxer.AddTrack(MediaFormat.CreateVideoFormat("video/avc", 320, 240));
            int audioTrack = sound ? muxer.AddTrack(MediaFormat.CreateAudioFormat("audio/mp4a-latm", 8000, 1)) : -1;
            muxer.Start();
            var info = new MediaCodec.BufferInfo();
            for (int frame = 0; frame < seconds * 25; frame++)
            {
                info.Set(0, 1, frame * 40000L, frame % 25 == 0 ? MediaCodecBufferFlags.KeyFrame : MediaCodecBufferFlags.None);
                muxer.WriteSampleData(videoTrack, ByteBuffer.Wrap(new[] { (byte)frame }), info);
                if (sound)
                {
                    // A frame's 40 ms: 320 samples of 2 bytes.
                    info.Set(0, 640, frame * 40000L, MediaCodecBufferFlags.KeyFrame);
                    muxer.WriteSampleData(audioTrack, ByteBuffer.Wrap(new byte[640]), info);
                }
            }
            muxer.Stop();
            muxer.Release();
        }

        /// <summary>A local match of the app's store whose scene is a video (a minute unless told; the stand-in's container).</summary>
        internal static IPresenterItemMatch StoreVideoMatch(AppHost host, bool sound = false, int seconds = 60)
        {
            long id = TxManager.Instance.CreateMatchId();
            string folder = Path.Combine(TxManager.Instance.MediaBasePath, "match" + id);
            Directory.CreateDirectory(folder);
            WriteClip(Path.Combine(folder, "clip.mp4"), sound, seconds);

            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Media { LocalURL = Path.Combine(folder, "clip.mp4"), VideoProperties = new MediaProperties { Duration = TimeConversion.SecondsToReferenceTime(seconds), Width = 320, Height = 240, FrameRateNumerator = 25, FrameRateDenominator = 1 } }));
            var document = new Document { Id = id, Name = "Clip", MediaRootDir = "match" + id };
            document.AddScene(new Scene { Id = 1, ReferenceId = 1, Name = "clip", DeviceTracks = new DeviceTrackList { track } });
            TxManager.Instance.SaveMatch(document, true);
            var context = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.PresenterContext;
            return (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, id));
        }

        /// <summary>Opens the organizer behind the gate, then the screen it opens for the item (null: live replay).</summary>
        internal static void OpenFromOrganizer(AppHost host, IPresenterItem item, Type screen)
        {
            host.Run(() => host.Application.StartActivity(new Intent(host.Application, typeof(OrganizerActivity)).AddFlags(ActivityFlags.NewTask)));
            Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 10000), host.Execute("screens"));
            host.Run(() => NavigationHelpers.EnterTaggerMode(host.Top, item, item == null));
            // The tagger's help pages come first until they are seen to their end.
            for (int i = 0; i < 10 && host.Top is TaggerPromoCarouselActivity; i++)
                host.Execute("tap screen_action_button");
            Assert.True(host.WaitFor(() => host.Top?.GetType() == screen, 10000), host.Execute("screens"));
        }

        /// <summary>Opens the shown tagger's split screen with the second video; gives the tagger.</summary>
        internal static ITaggerViewModel OpenSplitScreen(AppHost host, IPresenterItemMatch second)
        {
            // The split screen button asks for the second video among the organizer's.
            Assert.Equal("tapped taggerSplitScreenButton", host.Execute("tap taggerSplitScreenButton"));
            var organizer = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel;
            int index = organizer.BrowsingViewModel.PresenterItemListerViewModel.PresenterItemList.OfType<IPresenterItemMatch>().ToList().FindIndex(m => m.Id == second.Id);
            host.Execute("item doc_selection_listview " + index);
            var tagger = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel;
            Assert.True(host.WaitFor(() => tagger.VideoCompositionViewModel != null && tagger.VideoCompositionViewModel.IsActive, 10000), host.Execute("tree"));
            return tagger;
        }

        [Fact]
        public void TheSectorButtonOfTheTaggerSavesASegmentInTheStoredMatch()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch match = StoreVideoMatch(host);
                OpenFromOrganizer(host, match, typeof(TaggerActivity));
                Assert.Contains("TextView #NameLabel \"Clip\"", host.Execute("tree"));

                Assert.Equal("tapped SectorEditorButton", host.Execute("tap SectorEditorButton"));

                Segment segment = Assert.Single(TxManager.Instance.LoadMatch(match.Id, out bool mediaAreLocal).Segments);
                Assert.Equal("Key position 1", segment.Name);
                Assert.Contains("\"Event 1 of 1\"", host.Execute("tree"));
                // Back leaves the sector editor opened on it, then closes the tagger; the stored match keeps the segment.
                host.Execute("back");
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
                Assert.Single(TxManager.Instance.LoadMatch(match.Id, out mediaAreLocal).Segments);
            });
        }

        /// <summary>
        /// Taps the play button until the player plays (or pauses): the tagger starts playing by itself,
        /// and the button ignores a tap while the player is between states (CanTogglePlayPause), as on a device.
        /// </summary>
        internal static bool ToggleTo(AppHost host, IVideoPlayerViewModel player, bool playing)
        {
            for (int i = 0; i < 10 && !(player.IsPlaying == playing && player.CanTogglePlayPause); i++)
            {
                if (player.CanTogglePlayPause && player.IsPlaying != playing)
                    host.Execute("tap TogglePlayPauseButton");
                host.WaitFor(() => player.IsPlaying == playing && player.CanTogglePlayPause, 2000);
            }
            return player.IsPlaying == playing;
        }

        [Fact]
        public void AStoredVideoWithSoundPlaysAtTheClocksPace()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch match = StoreVideoMatch(host, true);
                OpenFromOrganizer(host, match, typeof(TaggerActivity));
                var player = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel.VideoPlayerViewModel;
                Assert.True(host.WaitFor(() => player.IsReady && player.CanTogglePlayPause, 20000), host.Execute("tree"));
                Assert.True(ToggleTo(host, player, true));
                // The sound's track sets the pace: two seconds of the video take two seconds.
                var clock = System.Diagnostics.Stopwatch.StartNew();
                long start = player.VideoPosition;
                Assert.True(host.WaitFor(() => player.VideoPosition > start + TimeConversion.SecondsToReferenceTime(2), 15000), player.VideoPosition.ToString());
                Assert.True(clock.Elapsed.TotalSeconds > 1.8, clock.Elapsed.ToString());
                Assert.True(ToggleTo(host, player, false));
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
            });
        }

        [Fact]
        public void AStoredVideoWithSoundPlaysToItsEndAndStopsThere()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch match = StoreVideoMatch(host, true);
                OpenFromOrganizer(host, match, typeof(TaggerActivity));
                var player = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel.VideoPlayerViewModel;
                Assert.True(host.WaitFor(() => player.IsReady && player.CanTogglePlayPause, 20000), host.Execute("tree"));
                // Played from a little before its end, it ends there paused, as a silent video does.
                Assert.True(ToggleTo(host, player, false));
                host.Execute("drag TimelineView 0 10 1140 10");
                Assert.True(ToggleTo(host, player, true));
                Assert.True(host.WaitFor(() => !player.IsPlaying && player.VideoPosition > TimeConversion.SecondsToReferenceTime(59.8), 10000), player.VideoPosition.ToString());
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
            });
        }

        [Fact]
        public void ADragWhilePlayingAcrossAKeyPositionLandsWhereItEndsAndPlaysOn()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch match = StoreVideoMatch(host);
                OpenFromOrganizer(host, match, typeof(TaggerActivity));
                var tagger = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel;
                var player = tagger.VideoPlayerViewModel;
                Assert.True(host.WaitFor(() => player.IsReady && player.CanTogglePlayPause, 20000), host.Execute("tree"));
                // Playing, a drag from past the right edge to past the left lands at the start and plays on from there:
                // its earlier moves, the video's end among them, neither land nor stop it.
                Assert.True(ToggleTo(host, player, true));
                for (int i = 0; i < 3; i++)
                {
                    host.Execute("drag TimelineView 2000 10 -300 10");
                    Assert.True(host.WaitFor(() => player.IsPlaying && player.VideoPosition > TimeConversion.SecondsToReferenceTime(0.5) && player.VideoPosition < TimeConversion.SecondsToReferenceTime(2.5), 5000), player.VideoPosition.ToString());
                }
                // A key position two seconds in (the sector button, its editor left with back).
                Assert.True(ToggleTo(host, player, false));
                host.Execute("drag TimelineView 0 10 40 10");
                host.Execute("tap SectorEditorButton");
                host.Execute("back");
                Assert.True(host.WaitFor(() => tagger.CanCloseDocument, 5000));
                long keyPosition = Assert.Single(TxManager.Instance.LoadMatch(match.Id, out bool mediaAreLocal).Segments).CueIn;

                // Playing from the start, a drag across it lands where the finger ends and playing goes on.
                host.Execute("drag TimelineView 40 10 0 10");
                Assert.True(ToggleTo(host, player, true));
                host.Execute("drag TimelineView 0 10 540 10");
                Assert.True(host.WaitFor(() => player.VideoPosition > TimeConversion.SecondsToReferenceTime(20), 5000), player.VideoPosition.ToString());
                long dragged = player.VideoPosition;
                Assert.True(host.WaitFor(() => player.VideoPosition > dragged + TimeConversion.SecondsToReferenceTime(1), 15000), player.VideoPosition.ToString());
                // Playback reaching the key position still pauses on its frame (played from the start, set while paused).
                Assert.True(ToggleTo(host, player, false));
                host.Execute("drag TimelineView 100 10 0 10");
                Assert.True(ToggleTo(host, player, true));
                Assert.True(host.WaitFor(() => !player.IsPlaying && System.Math.Abs(player.VideoPosition - keyPosition) < TimeConversion.SecondsToReferenceTime(0.04), 10000), player.VideoPosition.ToString());
                // A drag past the timeline's right edge lands on the video's end, where it stops.
                Assert.True(ToggleTo(host, player, true));
                host.Execute("drag TimelineView 0 10 2000 10");
                Assert.True(host.WaitFor(() => !player.IsPlaying && player.VideoPosition > TimeConversion.SecondsToReferenceTime(59.8), 10000), player.VideoPosition.ToString());
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
            });
        }

        [Fact]
        public void ADragFromTheStartPastTheLeftEdgeWhilePausedLandsAtTheStart()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch match = StoreVideoMatch(host);
                OpenFromOrganizer(host, match, typeof(TaggerActivity));
                var player = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel.VideoPlayerViewModel;
                Assert.True(host.WaitFor(() => player.IsReady && player.CanTogglePlayPause, 20000), host.Execute("tree"));
                // Paused once it has started playing by itself.
                Assert.True(ToggleTo(host, player, true));
                Assert.True(ToggleTo(host, player, false));
                host.Execute("wait 1000");
                // From the right end past the left edge, from 0:00 too: the drag's earlier moves do not land after its last.
                for (int i = 0; i < 3; i++)
                {
                    host.Execute("drag TimelineView 1000 10 -300 10");
                    host.Execute("wait 1500");
                    string tree = host.Execute("tree");
                    Assert.True(tree.Contains("#FramePositionLabel \"0:00.00\""), tree);
                }
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
            });
        }

        /// <summary>The split screen's track labels, in seconds.</summary>
        static double[] TrackSeconds(AppHost host)
        {
            return Regex.Matches(host.Execute("tree"), "#splitscreenTrack.Label \"(\\d+):([\\d.]+)\"").Select(m => int.Parse(m.Groups[1].Value) * 60 + double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void ASplitScreenOpenedOnTheShorterVideoPlaysOnOverTheLongerToItsEnd()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch first = StoreVideoMatch(host, seconds: 20);
                IPresenterItemMatch second = StoreVideoMatch(host);
                OpenFromOrganizer(host, first, typeof(TaggerActivity));
                var tagger = OpenSplitScreen(host, second);
                var player = tagger.VideoCompositionViewModel.VideoPlayerViewModel;
                Assert.True(host.WaitFor(() => player.IsReady && player.CanTogglePlayPause, 20000), host.Execute("tree"));
                Assert.True(ToggleTo(host, player, false));
                // Dragged past the first video's end: the second shows there, the first holds its last frame.
                host.Execute("drag TimelineView 0 10 800 10");
                Assert.True(host.WaitFor(() => TrackSeconds(host) is [20, > 30], 5000), host.Execute("tree"));
                // Playing goes on over the second.
                Assert.True(ToggleTo(host, player, true));
                Assert.True(host.WaitFor(() => TrackSeconds(host) is [20, > 35], 10000), host.Execute("tree"));
                // Dragged back into the first video while playing, both play on.
                host.Execute("drag TimelineView 0 10 560 10");
                double[] dragged = null;
                Assert.True(host.WaitFor(() => (dragged = TrackSeconds(host)) is [var t1, var t2] && t1 == t2 && t1 < 19, 5000), host.Execute("tree"));
                Assert.True(host.WaitFor(() => player.IsPlaying && TrackSeconds(host) is [var t1, var t2] && t1 == t2 && t1 > dragged[0] + 1, 10000), dragged[0] + "\n" + host.Execute("tree"));
                // On to the split's end, where it stops.
                host.Execute("drag TimelineView 0 10 1000 10");
                Assert.True(host.WaitFor(() => !player.IsPlaying && TrackSeconds(host) is [20, > 59.7], 10000), host.Execute("tree"));
                // Back asks to save the comparison; no leaves it, and back closes the tagger.
                host.Execute("tap taggerBackButton");
                Assert.True(host.WaitFor(() => host.Execute("tree").Contains("\"Save comparison\""), 5000), host.Execute("tree"));
                host.Execute("tap negative");
                Assert.True(host.WaitFor(() => tagger.VideoCompositionViewModel == null, 10000), host.Execute("tree"));
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
            });
        }

        [Fact]
        public void TheStoredVideoOpensInTheTaggerReadyAndItsPlayButtonPlaysIt()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch match = StoreVideoMatch(host);
                OpenFromOrganizer(host, match, typeof(TaggerActivity));
                var player = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel.VideoPlayerViewModel;
                // The player shows the scene's view box (its media's 320x240): its video opens and gets ready.
                Assert.Equal(new Renmevik.Math.Rect2(0, 0, 100, 75), player.ViewBoxManager.OriginalViewBox);
                Assert.True(host.WaitFor(() => player.IsReady && player.CanTogglePlayPause, 20000), host.Execute("tree"));
                Assert.True(ToggleTo(host, player, false));
                Assert.True(ToggleTo(host, player, true));
                // Playing moves the playhead on through the video, and pausing stops it.
                Assert.True(host.WaitFor(() => player.VideoPosition > TimeConversion.SecondsToReferenceTime(1), 15000), host.Execute("tree"));
                Assert.True(ToggleTo(host, player, false));
                // A timeline drag moves the playhead there, and playing goes on from it.
                host.Execute("drag TimelineView 0 10 540 10");
                long dragged = player.VideoPosition;
                Assert.True(dragged > TimeConversion.SecondsToReferenceTime(20), dragged.ToString());
                Assert.True(ToggleTo(host, player, true));
                Assert.True(host.WaitFor(() => player.VideoPosition > dragged + TimeConversion.SecondsToReferenceTime(1), 15000), player.VideoPosition.ToString());
                host.Execute("tap TogglePlayPauseButton");
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
            });
        }

        [Fact]
        public void LiveReplayOpensAndItsEventSettingsChangeIsSavedWhenTheyClose()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                OpenFromOrganizer(host, null, typeof(LiveReplayActivity));
                // This device has no camera: the screen says so and offers the camera settings.
                Assert.Contains("message \"No camera is available.\"", host.Execute("tree"));
                host.Execute("tap neutral");
                Assert.True(host.WaitFor(() => host.Top is LiveReplaySettingsActivity, 5000), host.Execute("screens"));
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is LiveReplayActivity, 5000), host.Execute("screens"));

                // Its setup's event button (under the camera's dialog, which stays: still no camera).
                host.Run(() => host.Top.ContentView.FindViewById(Resource.Id.btnTagList).PerformClick());
                Assert.True(host.WaitFor(() => host.Top is EventSettingsActivity, 5000), host.Execute("screens"));
                // Typed and left with back on the event settings themselves (the host's commands go to the
                // dialogs shown, which are the live replay screen's).
                host.Run(() => ((Android.Widget.EditText)host.Top.FindViewById(Android.Runtime.ResourceIdManager.GetOrAddId("id", "edittext_label"))).Text = "Attack");
                host.Run(() => host.Top.OnBackPressed());

                Assert.True(host.WaitFor(() => host.Top is LiveReplayActivity, 5000), host.Execute("screens"));
                var saved = (Renmevik.Application.EasyCaptureBase.LiveReplaySettings)new Renmevik.ViewModel.XmlVersionableSettingsPersister().LoadSettings(typeof(Renmevik.Application.EasyCaptureBase.LiveReplaySettings));
                Assert.Equal("Attack", saved.EventButton.Label);
                // The camera's dialog closes the screen.
                Assert.Equal("tapped negative", host.Execute("tap negative"));
                Assert.True(host.WaitFor(() => !(host.Top is LiveReplayActivity), 5000), host.Execute("screens"));
            });
        }
    }
}
