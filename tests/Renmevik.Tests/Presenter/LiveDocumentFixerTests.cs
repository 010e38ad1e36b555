/*
 * Checks the live document fixer, which repoints a stored local match's scene media from a buffer
 * URL to an mp4 file in the match's media folder. Each test saves match 9 with one scene whose
 * single track plays the given URL. It then runs recovery with a given media property reader and
 * reloads the match to see what was saved.
 */
using System;
using System.IO;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Xunit;

namespace Renmevik.Tests.Presenter
{
    /// <summary>
    /// A live recording's match whose scene still plays from the recording buffer is repointed to
    /// the mp4 left in its media folder.
    /// </summary>
    [Collection("LocalStore")]
    public class LiveDocumentFixerTests : LocalStoreTestBase
    {
        public LiveDocumentFixerTests()
        {
            // Creates the match9 media folder that the stored document points at, so each test
            // decides only whether an mp4 sits in it.
            Directory.CreateDirectory(Path.Combine(m_libraryPath, "match9"));
        }

        static void StoreLiveMatch(string mediaUrl)
        {
            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Media { LocalURL = mediaUrl }));
            var document = new Document { Id = 9, MediaRootDir = "match9" };
            document.AddScene(new Scene { Id = 1, DeviceTracks = new DeviceTrackList { track } });
            TxManager.Instance.SaveMatch(document, false);
        }

        static bool Recover(Func<string, MediaProperties> mediaProperties)
        {
            var context = new PresenterData("en-US", new string[0]);
            // The given function supplies media properties for a path, and a null result makes
            // that file unreadable for recovery.
            var fixer = new LiveDocumentFixer(context.GlobalCacheManager, path => mediaProperties(path), null);
            // Result blocks until recovery finishes, and the reference targets match 9 in the
            // local pool.
            return fixer.Recover(new DCPReference(PIMatch.LocalPoolId, 0, 9)).Result;
        }

        [Fact]
        public void BufferedSceneIsRepointedToTheRecordedFile()
        {
            // The upper-case extension is still found, so the search for the mp4 ignores case.
            string recorded = Path.Combine(m_libraryPath, "match9", "rec.MP4");
            File.WriteAllText(recorded, "");
            StoreLiveMatch("buffer://live/0");

            Assert.True(Recover(path => new MediaProperties { Duration = 777 }));

            bool mediaAreLocal;
            Document stored = TxManager.Instance.LoadMatch(9, out mediaAreLocal);
            Media media = stored.Scenes[0].DeviceTracks.Single().MediaList[0].Media;
            Assert.True(mediaAreLocal);
            Assert.Equal((recorded, 777L), (media.LocalURL, media.VideoProperties.Duration));
        }

        [Theory]
        [InlineData("/media/moved.mp4", true, true)]     // not a buffer: nothing to repair
        [InlineData("buffer://live/0", false, true)]     // no mp4 in the media folder
        [InlineData("buffer://live/0", true, false)]     // the mp4 cannot be read
        public void RecoveryOutcomes(string mediaUrl, bool withFile, bool readable)
        {
            if (withFile)
            {
                File.WriteAllText(Path.Combine(m_libraryPath, "match9", "rec.mp4"), "");
            }
            StoreLiveMatch(mediaUrl);

            bool recovered = Recover(path => readable ? new MediaProperties { Duration = 1 } : null);

            // Recovery succeeds when the URL is not a buffer, or when a readable mp4 exists. In
            // none of these cases does the stored match become local.
            Assert.Equal(!mediaUrl.StartsWith("buffer") || (withFile && readable), recovered);
            bool mediaAreLocal;
            TxManager.Instance.LoadMatch(9, out mediaAreLocal);
            Assert.False(mediaAreLocal);
        }
    }
}
