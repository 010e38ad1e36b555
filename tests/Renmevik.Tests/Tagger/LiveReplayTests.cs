/*
 * Runs the live replay flow end to end against a faked camera buffer: a LiveReplayViewModel loads
 * its configuration, and a tagger is opened on the live document that this creates. The test
 * connects, then fires the buffer's media-ready event by hand, starts a session, tags an event at
 * a fixed playhead and stops the session. Every step runs on the shared dispatcher in a fixed
 * order, because each state assertion depends on the step before it. The checks cover the state
 * changes from Preview to Session and back, the timing of the tagged segment, and that stopping
 * moves the tagger onto a fresh live document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    /// <summary>
    /// Live replay as the application runs it: the live document of a camera's buffer opened in
    /// the tagger, a session started on it, tagged and stopped.
    /// </summary>
    [Collection("LocalStore")]
    public class LiveReplayTests : LocalStoreTestBase
    {
        /// <summary>
        /// Converts seconds to the reference-time units that positions and cue points use, so the
        /// expected values below can be written in seconds.
        /// </summary>
        static long S(double seconds) => TimeConversion.SecondsToReferenceTime(seconds);

        [Fact]
        public void ASessionIsTaggedOnTheLiveDocumentAndStoppingItOpensANewOne()
        {
            // A camera buffer whose media are ready once the accessor of the live document exists.
            MediaReadyHandler mediaReady = null;
            IMediaBufferSourceAccessor accessor = null;
            // The dictionary keys name property getters and event add/remove accessors; adding a
            // handler stores it in mediaReady, so the test itself decides when the media become
            // ready.
            accessor = Fake.Of<IMediaBufferSourceAccessor>(new Dictionary<string, Func<object[], object>>
            {
                ["get_Path"] = a => "/live/buffer.ts",
                ["get_MediaProperties"] = a => new MediaProperties { Duration = S(120), Width = 1280, Height = 720, FrameRateNumerator = 25, FrameRateDenominator = 1 },
                ["add_MediaReady"] = a => { mediaReady += (MediaReadyHandler)a[0]; return null; },
                ["remove_MediaReady"] = a => { mediaReady -= (MediaReadyHandler)a[0]; return null; },
            });
            // The buffer hands out the accessor variable, completes StartAsync at once and reports
            // its live position at the end of the 120-second media.
            var buffer = Fake.Of<IMediaBufferDevice>(new Dictionary<string, Func<object[], object>>
            {
                ["CreateMediaBufferAccessor"] = a => accessor,
                ["StartAsync"] = a => Task.CompletedTask,
                ["get_LivePosition"] = a => S(120),
            });
            var factory = Fake.Of<IVideoComponentFactory>(new Dictionary<string, Func<object[], object>>
            {
                ["CreateMediaBufferDevice"] = a => buffer,
            });
            var context = new PresenterData("en-US", new string[0]);
            var liveReplay = new LiveReplayViewModel(factory, context, Fake.Of<ICaptureComponentFactory>());
            var configuration = new LiveReplayConfiguration();
            configuration.LiveDocumentConfiguration.Device = Fake.Of<IVideoAudioCaptureDevice>();
            configuration.EventButton = new EventButton { Label = "Attack", Preroll = TimeSpan.FromSeconds(4), Duration = TimeSpan.FromSeconds(6), Position = TimeSpan.MinValue };
            TaggerViewModel tagger = null;
            IPresenterItemMatch liveDocument = null;

            // The whole sequence runs in one dispatcher call, so the view models are built and
            // driven on the dispatcher's thread.
            ExtendedDispatcher.Dispatcher.Invoke(() =>
            {
                liveReplay.LoadFromConfiguration(configuration);
                liveDocument = liveReplay.LiveDocumentViewModel.LiveDocument;
                tagger = TaggerTests.CreateTagger(liveDocument, new TaggingPanel());
                liveReplay.TaggerViewModel = tagger;
                tagger.Activate(true);
                liveReplay.Connect().Wait();
                // The event is raised by hand with the accessor as its source, and only after that
                // is the replay expected to be in Preview.
                mediaReady(accessor);
                Assert.Equal(LiveReplayState.Preview, liveReplay.State);

                liveReplay.StartSession();
                Assert.Equal(LiveReplayState.Session, liveReplay.State);
                tagger.VideoPlayerViewModel.Pause();
                // The player is paused before it is positioned, so the playhead is at 50 seconds
                // when the add-event request is raised.
                tagger.VideoPlayerViewModel.SetVideoPosition(S(50), SetPositionPlayMode.None);
                ((PlaybackControlsViewModel)tagger.PlaybackControlsViewModel).RaiseAddEventRequested();

                IPresenterItemSector attack = liveDocument.SceneList[0].SectorList.Single();
                Assert.Equal("Attack(1)", attack.Name);
                // Worked example: the playhead at 50 seconds minus the button's 4-second preroll
                // gives a cue in of 46, and adding its 6-second duration gives a cue out of 52.
                Assert.Equal((S(46), S(52)), (attack.CueIn, attack.CueOut));

                liveReplay.StopSession();
            });
            // The live document is switched on the dispatcher after the stop.
            ExtendedDispatcher.Dispatcher.Invoke(() => { });

            ExtendedDispatcher.Dispatcher.Invoke(() =>
            {
                // After the stop, the tagger holds the live replay's new live document rather than
                // the one that was tagged.
                Assert.NotSame(liveDocument, tagger.PresenterItemDocument);
                Assert.Same(liveReplay.LiveDocumentViewModel.LiveDocument, tagger.PresenterItemDocument);
                Assert.Equal(LiveReplayState.Preview, liveReplay.State);
                tagger.Dispose();
            });
        }
    }
}
