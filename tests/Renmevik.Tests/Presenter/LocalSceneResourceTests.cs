/*
 * Tests what a local scene stores besides its video. Each test saves document 5 with TxManager and
 * opens it through the presenter cache by a local-pool reference. The tests cover three things:
 * image resources kept in an extra device track that survives a save and reload, data sources that
 * stop the trimmer from accepting the match, and a trimmed media that rewrites cue points,
 * duration, thumbnail and match size in the store. The constructor installs the library session
 * that reads tracks back with their extensions, and disposal removes it. Membership in the
 * "LocalStore" collection keeps xUnit from running these tests in parallel with others that use
 * the same store.
 */
using System;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.Model.LibraryExtension;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.LocalSession;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Tagger;
using Xunit;
using Document = Renmevik.Library.Base.Document;

namespace Renmevik.Tests.Presenter
{
    /// <summary>
    /// What a local scene keeps besides its video: image resources and data sources in device
    /// tracks made by the local library session's factory, and a trimmed media file.
    /// </summary>
    [Collection("LocalStore")]
    public class LocalSceneResourceTests : LocalStoreTestBase, IDisposable
    {
        /// <summary>
        /// The space in this path matters: the third test passes the escaped AbsolutePath of a Uri
        /// built from it, and still expects the unescaped track media to be updated.
        /// </summary>
        const string MediaFile = "/media/my match/first.mp4";

        /// <summary>
        /// The manager is expected to keep the instance it is given, since Assert.Same compares the
        /// stored resource with the original. Clone is a shallow MemberwiseClone copy.
        /// </summary>
        class Resource : IImageResource
        {
            public string Id { get; set; }
            public string Url { get; set; }
            public object Clone() { return MemberwiseClone(); }
        }

        public LocalSceneResourceTests()
        {
            // As the application does at its start: the local context's library session.
            TxManager.Instance.LibrarySession = new LibraryCoreHeimdallSession();
        }

        /// <summary>
        /// The session is cleared so that later tests in the collection do not inherit it. The
        /// unqualified Dispose call below cannot reach this explicit implementation, so it runs the
        /// inherited Dispose rather than recursing.
        /// </summary>
        void IDisposable.Dispose()
        {
            TxManager.Instance.LibrarySession = null;
            Dispose();
        }

        /// <summary>
        /// A local match of one scene without segments, its media on the device.
        /// </summary>
        static IPresenterItemMatch OpenMatch()
        {
            // Track 0 carries the video: one trimmed media of duration 1000. A resource track
            // added later sits after it at index 1.
            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Media { LocalURL = MediaFile, Thumbnail = "first.jpg", VideoProperties = new MediaProperties { Duration = 1000 } }));
            // The size of 5000 bytes is the starting point for the size arithmetic in the trim
            // test.
            var document = new Document { Id = 5, Name = "Training", MediaRootDir = "match5", OveralMediaSizeInBytes = 5000 };
            document.AddScene(new Scene { Id = 1, ReferenceId = 1, DeviceTracks = new DeviceTrackList { track } });
            TxManager.Instance.SaveMatch(document, true);
            var context = new PresenterData("en-US", new string[0]);
            // The reference (local pool, 0, 5) points at the document just saved, and the global
            // cache turns it into the presenter match.
            return (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 5));
        }

        [Fact]
        public void ASceneImageResourceIsKeptInItsOwnTrackAndFeedsTheDrawings()
        {
            IPresenterItemMatch match = OpenMatch();
            IPresenterItemScene scene = match.SceneList[0];
            var logo = new Resource { Id = "logo", Url = "/media/logo.png" };

            // Adding the resource creates a second device track for it, which the assertions below
            // inspect.
            scene.ImageResourceManager.AddImageResource(logo);

            Assert.Same(logo, scene.ImageResourceManager.GetImageResource("logo"));
            var wrapper = (ImageResourceWrapper)scene.DeviceTrackList[1].Extension;
            // The resource track is marked with the wrapper's kind, and its wrapper carries the
            // scene's media root directory.
            Assert.Equal((ImageResourceWrapper.sKind, scene.MediaRootDir), (scene.DeviceTrackList[1].Kind, wrapper.MediaRootDir));
            // The track's media is also registered in the match's media list.
            Assert.Contains(scene.DeviceTrackList[1].MediaList[0].Media, ((PIMatch)match).Match.Medias);
            // A second resource with an id already in use is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => scene.ImageResourceManager.AddImageResource(new Resource { Id = "logo" }));
            var drawing = new Renmevik.Model.Drawing.Document();
            var node = new ImageNode { ResourceId = "logo" };
            drawing.AddChild(node);
            // Connecting the manager to the drawing resolves each ImageNode's ResourceId to that
            // resource's Url, which ends up in node.Path.
            scene.ConnectImageResourceManager(drawing);
            Assert.Equal("/media/logo.png", node.Path);

            // Saved, the track is read back through the session's factory with its wrapper.
            match.UpdateDB(PresenterItemPropertyEnum.SubStructure);
            bool mediaAreLocal;
            Document stored = TxManager.Instance.LoadMatch(5, out mediaAreLocal);
            Assert.IsType<ImageResourceWrapper>(stored.Scenes[0].DeviceTracks[1].Extension);
            scene.ImageResourceManager.RemoveImageResource("logo");
            // Removing the only resource removes its whole track, leaving just the video track.
            Assert.Single(scene.DeviceTrackList);
        }

        [Fact]
        public void OnlyASingleSceneLocalMatchWithoutDataSourcesCanBeTrimmed()
        {
            IPresenterItemMatch match = OpenMatch();
            // A freshly opened match qualifies: one local scene and no data sources.
            Assert.True(DocumentTrimmerViewModel.CanHandle(match));

            // Creating one data source is enough to make CanHandle return false below.
            match.SceneList[0].DataSourceManager.CreateDataSource(new DataSourceInfo { Tag = "hr" });

            Assert.Equal("hr", match.SceneList[0].DataSourceManager.DataSourceInfos.Single().Tag);
            Assert.False(DocumentTrimmerViewModel.CanHandle(match));
        }

        [Fact]
        public void ATrimmedMediaGivesTheSceneItsDurationAndTheMatchItsSize()
        {
            IPresenterItemMatch match = OpenMatch();
            IPresenterItemScene scene = match.SceneList[0];
            // The cue range 100 to 900 covers 800 units, the length the trimmed file is given
            // next.
            scene.CueIn = 100;
            scene.CueOut = 900;

            // The trimmer names the file by the escaped path of its uri.
            scene.UpdateDeviceTrackDuration(new Uri(new Uri(MediaFile).AbsolutePath), 800, -1000);
            // Resetting the thumbnail and saving with the thumbnails flag is what leaves the
            // stored Thumbnail null in the assertion below.
            scene.ResetThumbnail(0);
            match.UpdateDB(PresenterItemPropertyEnum.IPI_META_THUMBNAILS);

            Assert.Equal((0L, 800L, 800L), (scene.CueIn, scene.CueOut, scene.MediaProperties.Duration));
            bool mediaAreLocal;
            Document stored = TxManager.Instance.LoadMatch(5, out mediaAreLocal);
            Media storedMedia = stored.Scenes[0].DeviceTracks[0].MediaList[0].Media;
            Assert.Equal((800L, (string)null, 4000L), (storedMedia.VideoProperties.Duration, storedMedia.Thumbnail, stored.OveralMediaSizeInBytes));

            // A failed trim resets the match: what was not saved is dropped.
            match.Name = "not saved";
            // ResetMatch reloads the match from the store, so the unsaved name falls back to the
            // saved "Training".
            match.ResetMatch(false);
            Assert.Equal("Training", match.Name);
        }
    }
}
