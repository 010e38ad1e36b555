/*
 * Tests how a MediaDescriptor takes its timeline, orientation and media paths from a VideoNode,
 * and which preview source it chooses. Also tests how a CompositionMediaDescriptor combines
 * several descriptors. FromNode builds every descriptor at a rate of 30000/1001 with a 90-degree
 * rotation.
 */
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;
using Xunit;

namespace Renmevik.Tests.MediaComponent
{
    public class MediaDescriptorTests
    {
        /// <summary>
        /// The cue out comes from seconds converted to reference time, and the cue in is always 0.
        /// </summary>
        static MediaDescriptor FromNode(string mediaPath, string previewPath, string pdPath, double seconds)
        {
            var node = new VideoNode
            {
                MediaPath = mediaPath, PreviewPath = previewPath, PDPreviewPath = pdPath,
                CueIn = 0, CueOut = TimeConversion.SecondsToReferenceTime(seconds),
                FrameRateNumerator = 30000, FrameRateDenominator = 1001, VideoOrientation = 90
            };
            return new MediaDescriptor(node);
        }

        [Fact]
        public void ADescriptorTakesItsMediaAndTimelineFromItsVideoNode()
        {
            MediaDescriptor d = FromNode("c:/m/hq.mov", null, "http://h/pd.mp4", 90);
            Assert.Equal(VideoOrientationEnum.Rotated90, d.VideoOrientation);
            // The sync offset follows the cue in. The node's rate fraction becomes about 29.97
            // frames per second.
            Assert.Equal(d.CueIn, d.SyncOffset);
            Assert.Equal(30000.0 / 1001.0, d.FrameRate.FramesPerSec, 9);

            // When there is no preview path, a request for progressive download or high quality
            // returns only the progressive download path.
            MediaPathList paths = d.GetMediaPath(PreviewSource.ProgressiveDownloadOrHighQuality);
            Assert.Equal(1, paths.MediaCount);
            Assert.Equal("http://h/pd.mp4", paths.GetPath(0));
        }

        [Theory]
        [InlineData("rtsp://s/a.ism", 90, PreviewSource.Streaming)]
        [InlineData("rtsp://s/a.ism", 30, PreviewSource.ProgressiveDownload)]    // under a minute
        [InlineData("http://s/a.mp4", 90, PreviewSource.ProgressiveDownload)]    // an MP4 preview
        [InlineData(null, 90, PreviewSource.ProgressiveDownload)]                // no stream
        public void StreamingFallsBackToProgressiveDownload(string previewPath, double seconds, PreviewSource expected)
        {
            // Streaming is kept only for the rtsp preview lasting 90 seconds. The other rows fall
            // back to progressive download.
            Assert.Equal(expected, FromNode(null, previewPath, "http://h/pd.mp4", seconds).GetPreviewSource(PreviewSource.Streaming));
        }

        [Fact]
        public void ACompositionKeepsTheFirstFrameRateAndTheOrderOfItsMedia()
        {
            var composition = new CompositionMediaDescriptor();
            composition.AddMediaDescriptor(FromNode("c:/m/a.mov", null, null, 10));
            MediaDescriptor second = FromNode("c:/m/b.mov", null, null, 10);
            // The second media is set to 25 fps, but the composition keeps the rate of the first
            // one added.
            second.FrameRate = new FrameRate(25, 1);
            composition.AddMediaDescriptor(second);

            Assert.Equal(2, composition.MediaCount);
            Assert.Equal(30000.0 / 1001.0, composition.FrameRate.FramesPerSec, 9);
            // A Buffer request on the composition gives ProgressiveDownloadOrHighQuality. The
            // high-quality paths come back in the order the media were added.
            Assert.Equal(PreviewSource.ProgressiveDownloadOrHighQuality, composition.GetPreviewSource(PreviewSource.Buffer));
            MediaPathList paths = composition.GetMediaPath(PreviewSource.HighQuality);
            Assert.Equal("c:/m/a.mov", paths.GetPath(0));
            Assert.Equal("c:/m/b.mov", paths.GetPath(1));
        }
    }
}
