/*
 * Drives a full TaggerViewModel the way the application opens it. Each test stores a one-scene
 * recording, reopens it through a new presenter cache and activates a tagger whose players come
 * from the real media component factory over proxy platform and view objects. The tests tag from
 * the playback controls, feed events from a faked shared tagging session, and run the navigator's
 * present and delete commands through command bindings. The results are read back from the store.
 * Tests that create segments wait off the dispatcher for segment images to finish before
 * disposing, so no image work outlives the tagger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Component.TaggingSession;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.MediaViewModel;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Tagger;
using Renmevik.Windows.Input;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    /// <summary>
    /// The tagger as the application opens it: a TaggerViewModel made from its configuration,
    /// activated on a stored recording (loaded through the global cache into the whole player),
    /// tagged from its playback controls.
    /// </summary>
    [Collection("LocalStore")]
    public class TaggerTests : LocalStoreTestBase
    {
        static long S(double seconds) => TimeConversion.SecondsToReferenceTime(seconds);

        /// <summary>
        /// Saves a recording of one scene with a single 60-second 1280x720 track at 25 fps,
        /// attaches any given segments to that scene, and returns the match as opened from the
        /// store.
        /// </summary>
        static IPresenterItemMatch StoreRecording(long matchId, params Segment[] segments)
        {
            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Media { LocalURL = "rec.mp4", VideoProperties = new MediaProperties { Duration = S(60), Width = 1280, Height = 720, FrameRateNumerator = 25, FrameRateDenominator = 1 } }));
            var document = new Document { Id = matchId, Name = "Recording", MediaRootDir = "match" + matchId };
            document.AddScene(new Scene { Id = 1, ReferenceId = 1, Name = "rec", DeviceTracks = new DeviceTrackList { track } });
            foreach (Segment segment in segments)
            {
                segment.Scene = document.Scenes[0];
                document.Segments.Add(segment);
            }
            TxManager.Instance.SaveMatch(document, false);
            var context = new PresenterData("en-US", new string[0]);
            return (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, matchId));
        }

        /// <summary>
        /// The tagger on the match, configured as the application configures it, activated (which
        /// opens the match in its player).
        /// </summary>
        static TaggerViewModel OpenTagger(IPresenterItemMatch match, TaggingPanel panel)
        {
            TaggerViewModel tagger = CreateTagger(match, panel);
            tagger.Activate(true);
            return tagger;
        }

        /// <summary>
        /// A tagger configured as the application configures it (players of the whole media stack
        /// over a drawing device), editable, not active yet.
        /// </summary>
        internal static TaggerViewModel CreateTagger(IPresenterItemMatch match, TaggingPanel panel)
        {
            // The platform factory is a static, so this proxy is set before the
            // BasicVideoComponentFactory is built and stays in place for every later test.
            BasicVideoComponentFactory.PlatformBasicVideoComponentFactory = DispatchProxy.Create<IPlatformBasicVideoComponentFactory, MatchPlayerViewModelTests.PlatformProxy>();
            var players = new BasicVideoComponentFactory();
            // Only document player and composer creation are forwarded to the real factory; the
            // fake serves nothing else.
            var factory = Fake.Of<IVideoComponentFactory>(new Dictionary<string, Func<object[], object>>
            {
                ["CreateVideoDocumentPlayer"] = a => players.CreateVideoDocumentPlayer((ICompositionView)a[0]),
                ["CreateVideoComposer"] = a => players.CreateVideoComposer((ICompositionView)a[0]),
            });
            var tagger = new TaggerViewModel(new TaggerViewModelConfiguration
            {
                IsNewMode = true,
                VideoComponentFactory = factory,
                CompositionView = DispatchProxy.Create<ICompositionView, MatchPlayerViewModelTests.ViewProxy>(),
                TaggerSettings = new TaggerSettings(),
                DrawingSettings = new DrawingSettings(),
                PlaybackSettings = new PlaybackSettings(false, false, 0),
                PresenterItemDocument = match,
                TaggingPanel = panel,
                DocumentFastUpdateHintFactory = new LocalDocumentFastUpdateHintFactory(),
            });
            // The tagger is returned editable, the state in which the tests below tag and delete.
            tagger.IsEditable = true;
            return tagger;
        }

        /// <summary>
        /// Waits (off the UI thread) until the images of the new segments are made, then closes
        /// the tagger.
        /// </summary>
        static void WaitForImagesAndDispose(TaggerViewModel tagger)
        {
            // The handler sets the event when the created-image count reaches the total.
            var done = new System.Threading.ManualResetEventSlim();
            System.ComponentModel.PropertyChangedEventHandler check = (sender, e) =>
            {
                if (tagger.SectorCreationProgress.ImagesCreatedCount == tagger.SectorCreationProgress.TotalImagesToCreateCount)
                    done.Set();
            };
            ExtendedDispatcher.Dispatcher.Invoke(() =>
            {
                tagger.PropertyChanged += check;
                // Calling the check once right after subscribing covers the case where the images
                // are already done and no further PropertyChanged arrives.
                check(tagger, null);
            });
            // Fails the test if the images are not done within ten seconds; the dispose then runs
            // back on the dispatcher.
            Assert.True(done.Wait(10000));
            ExtendedDispatcher.Dispatcher.Invoke(() => tagger.Dispose());
        }

        static Segment StoredSegment(long matchId, string name)
        {
            bool mediaAreLocal;
            // Returns null when no stored segment has the name, which the delete test relies on,
            // and throws if several share it.
            return TxManager.Instance.LoadMatch(matchId, out mediaAreLocal).Segments.SingleOrDefault(s => s.Name == name);
        }

        [Fact]
        public void TaggingAnEventOnARecordingSavesItsSegmentAroundThePlayhead()
        {
            IPresenterItemMatch match = StoreRecording(21);
            var panel = new TaggingPanel();
            panel.Tools.Add(new EventButton { Label = "Goal", Preroll = TimeSpan.FromSeconds(5), Duration = TimeSpan.FromSeconds(8), Position = TimeSpan.MinValue });

            TaggerViewModel tagger = null;
            ExtendedDispatcher.Dispatcher.Invoke(() =>
            {
                tagger = OpenTagger(match, panel);
                Assert.Same(match, tagger.PresenterItemDocument);
                tagger.VideoPlayerViewModel.Pause();
                // Puts the playhead at 30 seconds while paused, so the tag's position is fixed.
                tagger.VideoPlayerViewModel.SetVideoPosition(S(30), SetPositionPlayMode.None);

                ((PlaybackControlsViewModel)tagger.PlaybackControlsViewModel).RaiseAddEventRequested();

                // The button's label is numbered by the section's children.
                Segment stored = StoredSegment(21, "Goal(1)");
                // Worked example: the playhead at 30 seconds minus the 5-second preroll gives 25,
                // and adding the 8-second duration gives 33.
                Assert.Equal(S(25), stored.CueIn);
                Assert.Equal(S(33), stored.CueOut);
            });
            WaitForImagesAndDispose(tagger);
        }
        [Fact]
        public void AnotherTaggersEventOfNoLengthBecomesATenthOfASecondSegmentAtItsCueIn()
        {
            IPresenterItemMatch match = StoreRecording(23);
            TaggingEventAddedHandler eventAdded = null;
            var shared = new Dictionary<string, long>();
            // The subscribed handler is captured so the test can raise events itself, and the
            // shared-to-local event map is backed by a plain dictionary.
            var session = Fake.Of<ITaggingSessionClient>(new Dictionary<string, Func<object[], object>>
            {
                ["add_TaggingEventAdded"] = a => { eventAdded += (TaggingEventAddedHandler)a[0]; return null; },
                ["HasSharedEventInMap"] = a => shared.ContainsKey((string)a[0]),
                ["AddSharedToLocalEventMap"] = a => { shared[(string)a[0]] = (long)a[1]; return null; },
            });
            TaggerViewModel tagger = null;
            ExtendedDispatcher.Dispatcher.Invoke(() =>
            {
                tagger = OpenTagger(match, new TaggingPanel());
                tagger.TaggingSession = session;
            });

            var remote = new EventDescription { Label = "Foul", CueIn = S(42), CueOut = S(42), Color = "Blue" };
            // The same shared event id is raised twice from the test thread, not the dispatcher.
            eventAdded(session, "server-7", remote);
            eventAdded(session, "server-7", remote);
            // An empty dispatcher call lets the work already queued there finish before the store
            // is read.
            ExtendedDispatcher.Dispatcher.Invoke(() => { });

            Segment stored = StoredSegment(23, "Foul");
            Assert.Equal(S(42), stored.CueIn);
            // The event has no length (cue in and out both 42), so the stored segment is stretched
            // to end 0.1 seconds later, at 42.1.
            Assert.Equal(S(42.1), stored.CueOut);
            Assert.Equal("Blue", stored.Color);
            // The second delivery of server-7 adds nothing: the match holds one segment, and the
            // shared id is recorded in the map.
            Assert.Single(TxManager.Instance.LoadMatch(23, out _).Segments);
            Assert.True(shared.ContainsKey("server-7"));
            WaitForImagesAndDispose(tagger);
        }
        /// <summary>A view holding the tagger's command bindings, as the tagger screen's layout does.</summary>
        class View : ICommandBindingSource
        {
            public CommandBindingCollection CommandBindings = new CommandBindingCollection();
            /// <summary>
            /// Looks up a command's binding in the bindings the tagger added, so commands executed
            /// with this view as target find their handlers.
            /// </summary>
            public CommandBinding FindBinding(ICommand command) { return CommandBindings.FindMatch(command); }
        }

        [Fact]
        public void TheNavigatorsSegmentCommandsPresentAndDeleteTheSectorAndClosingReleasesTheMatch()
        {
            IPresenterItemMatch match = StoreRecording(25,
                new Segment { Id = 2, ReferenceId = 2, Name = "kick-off", CueIn = S(1), CueOut = S(3) },
                new Segment { Id = 3, ReferenceId = 3, Name = "corner", CueIn = S(10), CueOut = S(12) });

            ExtendedDispatcher.Dispatcher.Invoke(() =>
            {
                TaggerViewModel tagger = OpenTagger(match, new TaggingPanel());
                var view = new View();
                // Without these bindings, the static navigator commands below would have no
                // handler on the view.
                tagger.AddGlobalCommandsTo(view.CommandBindings);
                IPresenterItemSector corner = match.SceneList[0].SectorList.Single(s => s.Name == "corner");

                // Presenting corner makes it the player's special sector and moves the playhead to
                // its 10-second cue in.
                PresenterCommands.PresentSegmentCommand.Execute(new PresentCommandParameter(corner, PlayModeEnum.PlayFrame, false), view);

                Assert.Same(corner, tagger.VideoPlayerViewModel.SpecialSector);
                Assert.Equal(S(10), tagger.VideoPlayerViewModel.VideoPosition);

                PresenterCommands.DeleteSegmentCommand.Execute(corner, view);

                // Deleting the presented sector clears the special sector and removes only corner
                // from the store; kick-off stays.
                Assert.Null(tagger.VideoPlayerViewModel.SpecialSector);
                Assert.Null(StoredSegment(25, "corner"));
                Assert.NotNull(StoredSegment(25, "kick-off"));
                // The match stays locked while the tagger is active; deactivating releases the
                // lock and detaches the document.
                Assert.True(match.IsLocked);
                tagger.Activate(false);
                Assert.False(match.IsLocked);
                Assert.Null(tagger.PresenterItemDocument);
                tagger.Dispose();
            });
        }
    }
}
