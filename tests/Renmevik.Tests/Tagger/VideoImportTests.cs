/*
 * Runs the video import, document trim and segment extraction view models against fakes built by
 * Factory, using the local store under m_libraryPath. The fake converter completes inside Start
 * and raises its state change on the calling thread. When the input exists it writes an output a
 * tenth the size of the input, and every media file reports 8 s at 1280x720. Each test waits up to
 * five seconds on a ManualResetEventSlim set from the Finished event. It then checks the recorded
 * conversion documents and what TxManager loads back from the store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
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
    /// Importing a video: the part between the trimmer's cues is converted and the result becomes
    /// the scene of a new match; trimming a document puts that part in place of its recording;
    /// extracting a segment makes a match of its clip.
    /// </summary>
    [Collection("LocalStore")]
    public class VideoImportTests : LocalStoreTestBase
    {
        /// <summary>
        /// Converts seconds to the reference time units used for every cue and duration below.
        /// </summary>
        static long S(double seconds) => TimeConversion.SecondsToReferenceTime(seconds);

        /// <summary>
        /// A converter that finishes as soon as it starts, a player keeping the play range it is
        /// given, media files of 8 s.
        /// </summary>
        static IVideoComponentFactory Factory(List<IConversionDocument> conversions)
        {
            // Both play-range members share these bounds, so a later GetPlayRange returns what
            // SetPlayRange stored; before any call they are 0 and 60 s.
            long rangeIn = 0, rangeOut = S(60);
            // GetPlayRange writes the bounds into argument slots 1 and 2 instead of returning
            // them.
            var playRange = Fake.Of<ISectionPlayRange>(new Dictionary<string, Func<object[], object>>
            {
                ["SetPlayRange"] = a => { rangeIn = (long)a[1]; rangeOut = (long)a[2]; return null; },
                ["GetPlayRange"] = a => { a[1] = rangeIn; a[2] = rangeOut; return null; },
            });
            var player = Fake.Of<IVideoPlayerInterfaceProvider>(new Dictionary<string, Func<object[], object>>
            {
                ["get_SectionPlayRange"] = a => playRange,
            });
            MediaConverterStateChangedHandler stateChanged = null;
            // Declared before it is assigned, so the Start handler can pass the converter itself
            // as the sender of the state change.
            IVideoConverter converter = null;
            // add_StateChanged keeps every subscriber in stateChanged, so Start can raise the
            // event on all of them.
            converter = Fake.Of<IVideoConverter>(new Dictionary<string, Func<object[], object>>
            {
                ["add_StateChanged"] = a => { stateChanged += (MediaConverterStateChangedHandler)a[0]; return null; },
                ["Start"] = a =>
                {
                    var document = (IConversionDocument)a[0];
                    conversions.Add(document);
                    // The converted part: a tenth of the input file when there is one.
                    string input = document.InputPath.LocalPath;
                    // When the input is absent, nothing is written. This happens in the import and
                    // extraction tests, where the source file is never created.
                    if (File.Exists(input))
                    {
                        File.WriteAllBytes(document.OutputPath.LocalPath, new byte[new FileInfo(input).Length / 10]);
                    }
                    // Raised before Start returns, going straight from Converting to Finished.
                    stateChanged(converter, document, MediaConverterState.Converting, MediaConverterState.Finished);
                    return null;
                },
            });
            // Every file measures 8 s, whatever range was converted, so imported scenes end at 8
            // s.
            var properties = Fake.Of<IMediaPropertiesRetriever>(new Dictionary<string, Func<object[], object>>
            {
                ["GetMediaProperties"] = a => new MediaProperties { Duration = S(8), Width = 1280, Height = 720 },
            });
            return Fake.Of<IVideoComponentFactory>(new Dictionary<string, Func<object[], object>>
            {
                ["CreateVideoDocumentPlayer"] = a => player,
                ["CreateVideoConverter"] = a => converter,
                ["CreateMediaPropertiesRetriever"] = a => properties,
            });
        }

        [Fact]
        public void ImportingConvertsTheTrimmedPartIntoTheSceneOfANewMatch()
        {
            var conversions = new List<IConversionDocument>();
            var context = new PresenterData("en-US", new string[0]);
            string asset = Path.Combine(m_libraryPath, "clip.mov");
            var importer = new VideoImporterViewModel(asset, -1, Factory(conversions), null, context, null);
            IPresenterItem imported = null;
            var finished = new ManualResetEventSlim();
            importer.Finished += (sender, item) => { imported = item; finished.Set(); };

            importer.CueIn = S(10);
            // 18.1 s is set here, but the conversion below carries a cue out of exactly 18 s.
            importer.CueOut = S(18.1);
            importer.Start();

            // Fails after five seconds instead of hanging when Finished is never raised.
            Assert.True(finished.Wait(5000));
            IConversionDocument conversion = Assert.Single(conversions);
            Assert.Equal(new Uri(asset), conversion.InputPath);
            Assert.Equal(S(10), conversion.CueIn);
            Assert.Equal(S(18), conversion.CueOut);
            var match = Assert.IsAssignableFrom<IPresenterItemMatch>(imported);
            // The match takes the asset's file name without its extension.
            Assert.Equal("clip", match.Name);
            IPresenterItemScene scene = Assert.Single(match.SceneList);
            // The scene ends at the 8 s the fake properties report, and its media is the
            // converter's output file.
            Assert.Equal(S(8), scene.CueOut);
            Assert.Equal(conversion.OutputPath.LocalPath, new Uri(scene.MediaPath).LocalPath);
            bool mediaAreLocal;
            // Reloading from the store shows that the match and its single scene were saved.
            Assert.Single(TxManager.Instance.LoadMatch(match.Id, out mediaAreLocal).Scenes);
        }

        [Fact]
        public void TrimmingADocumentReplacesItsRecordingByThePartBetweenTheCues()
        {
            string media = Path.Combine(m_libraryPath, "match40", "rec.mp4");
            Directory.CreateDirectory(Path.GetDirectoryName(media));
            // 1000 bytes, so the fake converter writes a 100-byte output.
            File.WriteAllBytes(media, new byte[1000]);
            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Media { LocalURL = media, VideoProperties = new MediaProperties { Duration = S(60) } }));
            var document = new Document { Id = 40, Name = "Training", MediaRootDir = "match40", OveralMediaSizeInBytes = 1000 };
            document.AddScene(new Scene { Id = 1, ReferenceId = 1, DeviceTracks = new DeviceTrackList { track } });
            // Saved first, so the presenter cache can find document 40 in the local pool.
            TxManager.Instance.SaveMatch(document, true);
            var context = new PresenterData("en-US", new string[0]);
            var match = (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 40));
            var conversions = new List<IConversionDocument>();
            var trimmer = new DocumentTrimmerViewModel(match, Factory(conversions), null, context, null);
            var finished = new ManualResetEventSlim();
            trimmer.Finished += (sender, item) => finished.Set();

            trimmer.CueIn = S(10);
            trimmer.CueOut = S(25);
            trimmer.Start();

            Assert.True(finished.Wait(5000));
            Assert.Equal(S(10), Assert.Single(conversions).CueIn);
            // The recording file itself now holds the 100-byte converted part.
            Assert.Equal(100, new FileInfo(media).Length);
            // Once the output has replaced the recording, nothing is left at the output path.
            Assert.False(File.Exists(conversions[0].OutputPath.LocalPath));
            Assert.False(match.IsLocked);
            bool mediaAreLocal;
            Document stored = TxManager.Instance.LoadMatch(40, out mediaAreLocal);
            // The stored duration is 25 − 10 = 15 s, taken from the cues and not from the 8 s the
            // fake reports.
            Assert.Equal(S(15), stored.Scenes[0].DeviceTracks[0].MediaList[0].Media.VideoProperties.Duration);
            // The size total follows the new file, so 1000 bytes become 100.
            Assert.Equal(100, stored.OveralMediaSizeInBytes);
        }

        [Fact]
        public void TrimmingADocumentWhosePathHasASpaceReplacesItsRecording()
        {
            // The same trim as above, with spaces in both the folder name and the file name.
            string media = Path.Combine(m_libraryPath, "match 42", "rec 1.mp4");
            Directory.CreateDirectory(Path.GetDirectoryName(media));
            File.WriteAllBytes(media, new byte[1000]);
            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Media { LocalURL = media, VideoProperties = new MediaProperties { Duration = S(60) } }));
            var document = new Document { Id = 42, Name = "Training", MediaRootDir = "match 42", OveralMediaSizeInBytes = 1000 };
            document.AddScene(new Scene { Id = 1, ReferenceId = 1, DeviceTracks = new DeviceTrackList { track } });
            TxManager.Instance.SaveMatch(document, true);
            var context = new PresenterData("en-US", new string[0]);
            var match = (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 42));
            var conversions = new List<IConversionDocument>();
            var trimmer = new DocumentTrimmerViewModel(match, Factory(conversions), null, context, null);
            var done = new ManualResetEventSlim();
            bool trimmed = false;
            trimmer.Finished += (sender, item) => { trimmed = true; done.Set(); };
            // Failure also ends the wait, so an error shows up as trimmed being false instead of
            // as a timeout.
            trimmer.Failed += (sender, error) => done.Set();

            trimmer.CueIn = S(10);
            trimmer.CueOut = S(25);
            trimmer.Start();

            Assert.True(done.Wait(5000));
            Assert.True(trimmed);
            Assert.Equal(100, new FileInfo(media).Length);
        }

        [Fact]
        public void ExtractingASegmentMakesAMatchOfItsClipWithOneSegmentCoveringIt()
        {
            // No file is written at this path, so the fake converter produces no output for it.
            string media = Path.Combine(m_libraryPath, "rec.mp4");
            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Media { LocalURL = media, VideoProperties = new MediaProperties { Duration = S(60) } }));
            var document = new Document { Id = 41, Name = "Final", MediaRootDir = "match41" };
            document.AddScene(new Scene { Id = 1, ReferenceId = 1, DeviceTracks = new DeviceTrackList { track } });
            // The only segment covers 20 to 28 s of the scene.
            document.Segments.Add(new Segment { Id = 2, ReferenceId = 2, Name = "Goal", CueIn = S(20), CueOut = S(28), Color = "Red", Scene = document.Scenes[0] });
            TxManager.Instance.SaveMatch(document, true);
            var context = new PresenterData("en-US", new string[0]);
            var match = (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 41));
            var conversions = new List<IConversionDocument>();
            // The match has one scene, and its sector list holds only the segment saved above.
            var importer = new SectorImporterViewModel(match.SceneList[0].SectorList.Single(), -1, Factory(conversions), context);
            IPresenterItem imported = null;
            var finished = new ManualResetEventSlim();
            importer.Finished += (sender, item) => { imported = item; finished.Set(); };

            importer.Start();

            Assert.True(finished.Wait(5000));
            IConversionDocument conversion = Assert.Single(conversions);
            Assert.Equal((new Uri(media), S(20), S(28)), (conversion.InputPath, conversion.CueIn, conversion.CueOut));
            var extracted = Assert.IsAssignableFrom<IPresenterItemMatch>(imported);
            // The name joins the segment's name with the source match's name.
            Assert.Equal("Goal - Final", extracted.Name);
            Assert.StartsWith("Extracted from Final at ", extracted.Description);
            bool mediaAreLocal;
            Segment clip = TxManager.Instance.LoadMatch(extracted.Id, out mediaAreLocal).Segments.Single();
            // The clip starts at 0 and runs for 8 s, keeping the segment's name and color.
            Assert.Equal(("Goal", 0L, S(8), "Red"), (clip.Name, clip.CueIn, clip.CueOut, clip.Color));
        }

        [Fact]
        public void AFileWhoseMediaCannotBeReadAddsNoScene()
        {
            var context = new PresenterData("en-US", new string[0]);
            IPresenterItemMatch match = context.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true);
            var unreadable = Fake.Of<IMediaPropertiesRetriever>(new Dictionary<string, Func<object[], object>>
            {
                ["GetMediaProperties"] = a => throw new MediaFailedException(MediaFailedErrorType.FileNotFound),
            });
            // Only the properties retriever is supplied, and it fails for every file.
            var factory = Fake.Of<IVideoComponentFactory>(new Dictionary<string, Func<object[], object>>
            {
                ["CreateMediaPropertiesRetriever"] = a => unreadable,
            });

            // StaticAddScene reports false when the media properties cannot be read, and the match
            // is left without scenes.
            Assert.False(TaggerViewModelBase.StaticAddScene(match, Path.Combine(m_libraryPath, "broken.mp4"), factory));
            Assert.Empty(match.SceneList);
        }
    }
}
