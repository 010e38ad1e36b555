/*
 * Tests TaggingViewModel on its own, with a faked player parked on a stored scene at a fixed
 * position. Each test stores a recording with one kick-off segment from 1 to 3 seconds and opens
 * its scene through a fresh cache. It then creates segments, or imports another match, through the
 * view model and reads the result back from the store. The cases cover preroll and duration
 * arithmetic and its clamping at the scene start, still shots and the player's special sector,
 * thumbnail events, and notebook synchronisation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    /// <summary>
    /// Tagging a recording: the segment lands in the stored document of the match the player is on.
    /// </summary>
    [Collection("LocalStore")]
    public class TaggingTests : LocalStoreTestBase
    {
        static long S(double seconds) => TimeConversion.SecondsToReferenceTime(seconds);

        /// <summary>
        /// The returned scene comes from the match reopened through a new presenter cache, so
        /// created segments are saved into stored match matchId.
        /// </summary>
        static IPresenterItemScene StoreAndOpenScene(long matchId)
        {
            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Media { LocalURL = "rec.mp4", VideoProperties = new MediaProperties { Duration = S(60) } }));
            var document = new Document { Id = matchId, Name = "Recording", MediaRootDir = "match" + matchId };
            document.AddScene(new Scene { Id = 1, ReferenceId = 1, Name = "rec", DeviceTracks = new DeviceTrackList { track } });
            document.Segments.Add(new Segment { Id = 2, ReferenceId = 2, Name = "kick-off", CueIn = S(1), CueOut = S(3), Scene = document.Scenes[0] });
            TxManager.Instance.SaveMatch(document, false);

            var context = new PresenterData("en-US", new string[0]);
            var match = (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, matchId));
            return match.SceneList[0];
        }

        /// <summary>A player standing on the scene at the position.</summary>
        static IVideoPlayerViewModel PlayerOnScene(IPresenterItemScene scene, long position)
        {
            // The fake reports the scene as the current section and the same position for both the
            // video and field positions.
            return Fake.Of<IVideoPlayerViewModel>(new Dictionary<string, Func<object[], object>>
            {
                ["get_CurrentSection"] = a => scene,
                ["get_VideoPosition"] = a => position,
                ["get_VideoFieldPosition"] = a => position,
            });
        }

        static Segment StoredSegment(long matchId, string name)
        {
            bool mediaAreLocal;
            // Single throws unless exactly one stored segment has the name.
            return TxManager.Instance.LoadMatch(matchId, out mediaAreLocal).Segments.Single(s => s.Name == name);
        }

        [Fact]
        public void TaggingAnEventSavesASegmentStartingItsPrerollBeforeThePlayhead()
        {
            IPresenterItemScene scene = StoreAndOpenScene(7);
            var tagging = new TaggingViewModel(PlayerOnScene(scene, S(30)), null, new LocalDocumentFastUpdateHintFactory(), null);
            var created = new List<IPresenterItemSegment>();
            tagging.SegmentCreated += (sender, e) => created.Add(e.Segment);

            // The arguments are the name, the playhead, the preroll, the duration, the colour, the
            // keyword rows and three flags, all left off here.
            IPresenterItemSegment segment = tagging.CreateSegment("Goal", S(30), S(5), S(8), ColorTag.Red,
                new List<List<string>> { new List<string> { "Player", "10" } }, false, false, false);

            Assert.Same(segment, Assert.Single(created));
            Segment stored = StoredSegment(7, "Goal");
            // Worked example: 30 minus the 5-second preroll gives a cue in of 25, and adding the
            // 8-second duration gives 33.
            Assert.Equal(S(25), stored.CueIn);
            Assert.Equal(S(33), stored.CueOut);
            Assert.Equal("Red", stored.Color);
            Assert.Equal(new[] { "Player", "10" }, Assert.Single(stored.Keywords));
        }

        [Fact]
        public void APrerollReachingBeforeTheSceneStartsAtTheSceneAndKeepsItsEnd()
        {
            IPresenterItemScene scene = StoreAndOpenScene(8);
            var tagging = new TaggingViewModel(PlayerOnScene(scene, S(2)), null, null, null);

            // The playhead is 2 seconds into the scene and the preroll is 5 seconds.
            tagging.CreateSegment("Early", S(2), S(5), S(8), ColorTag.Default, null, false, false, false);

            Segment stored = StoredSegment(8, "Early");
            // The start 2 − 5 = −3 is clamped to the scene start at 0, while the end keeps its
            // place at −3 + 8 = 5 rather than 0 + 8.
            Assert.Equal(0, stored.CueIn);
            Assert.Equal(S(5), stored.CueOut);
        }

        [Fact]
        public void AStillShotGetsAnEmptyDrawingAndBecomesThePlayersSpecialSectorUnlessThePlayerKeepsItsOwn()
        {
            IPresenterItemScene scene = StoreAndOpenScene(12);
            var presented = new List<IPresenterItemSector>();
            bool keep = false;
            // The player records each GotoSector call, and keep controls whether the player asks
            // to keep its current special sector.
            var player = Fake.Of<IVideoPlayerViewModel>(new Dictionary<string, Func<object[], object>>
            {
                ["get_CurrentSection"] = a => scene,
                ["get_KeepSpecialSectorWhenAddingSector"] = a => keep,
                ["GotoSector"] = a => { presented.Add((IPresenterItemSector)a[0]); return null; },
            });
            var tagging = new TaggingViewModel(player, null, new LocalDocumentFastUpdateHintFactory(), null);

            // A segment with no preroll and no duration is a still shot; goal has a length and is
            // not.
            IPresenterItemSegment shot = tagging.CreateSegment("", S(30), 0, 0, ColorTag.Default, null, false, false, false);
            IPresenterItemSegment goal = tagging.CreateSegment("Goal", S(30), 0, S(5), ColorTag.Red, null, false, false, false);
            keep = true;
            tagging.CreateSegment("", S(40), 0, 0, ColorTag.Default, null, false, false, true);

            // Only the first shot is presented: goal is not a still, and the last shot is made
            // while the player keeps its own special sector.
            Assert.Equal(new IPresenterItemSector[] { shot }, presented);
            Assert.Equal(0, shot.GetViewDrawingDocument(0).ChildCount);
            // Only the still shot gets a drawing document, and it starts with no children.
            Assert.False(goal.HasViewDrawingDocument(0));
        }

        [Fact]
        public void TheThumbnailOfANewSegmentIsMadeBetweenAStartedAndAFinishedEvent()
        {
            IPresenterItemScene scene = StoreAndOpenScene(11);
            var thumbnailed = new List<IPresenterItem>();
            var creator = Fake.Of<IPresenterItemThumbnailCreator>(new Dictionary<string, Func<object[], object>>
            {
                ["CreateThumbnail"] = a => { thumbnailed.Add((IPresenterItem)a[0]); return null; },
            });
            var factory = Fake.Of<IVideoComponentFactory>(new Dictionary<string, Func<object[], object>>
            {
                ["CreatePresenterItemThumbnailCreator"] = a => creator,
            });
            var tagging = new TaggingViewModel(PlayerOnScene(scene, S(30)), factory, null, null);
            var events = new List<string>();
            var finished = new ManualResetEventSlim();
            tagging.SegmentImageCreationStarted += (sender, e) => events.Add("started");
            tagging.SegmentImageCreationFinished += (sender, e) => { events.Add("finished"); finished.Set(); };

            // The first flag is set here, so a thumbnail is requested through the factory's
            // thumbnail creator.
            IPresenterItemSegment segment = tagging.CreateSegment("Shot", S(30), 0, 0, ColorTag.Blue, null, true, false, false);

            // Waits up to five seconds for the finished event before checking the order of events.
            Assert.True(finished.Wait(5000));
            Assert.Equal(new[] { "started", "finished" }, events);
            Assert.Same(segment, Assert.Single(thumbnailed));
        }

        [Fact]
        public void ANotebookImportedOnItsFirstEventShiftsEverySegmentAlike()
        {
            IPresenterItemScene scene = StoreAndOpenScene(9);
            IPresenterItemScene notebookScene = StoreAndOpenScene(10);
            var tagging = new TaggingViewModel(PlayerOnScene(scene, 0), null, null, null);
            bool allowed;

            // Worked example: the notebook's first event, kick-off at 1 second, is put at the
            // 20-second playhead, so every event moves by 19 seconds and kick-off becomes 20 to
            // 22.
            var imported = tagging.ImportNotebook(notebookScene.ParentMatch, 0, SynchronizationMethod.PlayheadOnFirstEvent, S(20), false, false, out allowed);

            Assert.True(allowed);
            Assert.Equal(new[] { S(20), S(22) }, new[] { Assert.Single(imported).CueIn, imported[0].CueOut });
            // The target match keeps its own kick-off at 1 second beside the imported one at 20.
            Assert.Equal(new[] { S(1), S(20) }, TxManager.Instance.LoadMatch(9, out _).Segments.Select(s => s.CueIn).OrderBy(c => c));
            // Importing the scene's own match into itself is reported as not allowed.
            tagging.ImportNotebook(scene.ParentMatch, 0, SynchronizationMethod.PlayheadOnFirstEvent, 0, false, false, out allowed);
            Assert.False(allowed);
        }
    }
}
