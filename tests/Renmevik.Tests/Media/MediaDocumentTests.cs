/*
 * Tests video orientation, encoding profiles and capture documents in the media component.
 * Orientation maps a size to a signed, rotated size that can be read back as a rotation. A
 * conversion document keeps its output extension in step with its encoding profile, and a
 * profile's extension follows its container type. The recording tests check which crop areas are
 * accepted and the defaults of a new recording document.
 */
using System;
using System.Windows;
using Renmevik.Component.Media;
using Renmevik.Math;
using Xunit;

namespace Renmevik.Tests.MediaComponent
{
    public class MediaDocumentTests
    {
        /// <summary>
        /// The signs of the rotated size encode the turn. 90 degrees turns 1920x1080 into (-1080,
        /// 1920), and 180 gives both values negative. That is why the size can be read back as an
        /// orientation. -90 behaves as 270, and Convert returns (rotation + 360) % 360.
        /// </summary>
        [Theory]
        [InlineData(0, 1920, 1080)]
        [InlineData(90, -1080, 1920)]
        [InlineData(180, -1920, -1080)]
        [InlineData(270, 1080, -1920)]
        [InlineData(-90, 1080, -1920)]
        public void TransformedSizeTellsTheRotationBack(int rotation, double x, double y)
        {
            var orientation = new VideoOrientation(VideoOrientation.GetVideoOrientation(rotation));
            Point size = orientation.GetTransformedSize(new Size(1920, 1080));
            Assert.Equal(new Point(x, y), size);
            Assert.Equal(orientation.Value, VideoOrientation.GetVideoOrientationFromTransformedSize(size.X, size.Y));
            Assert.Equal((rotation + 360) % 360, VideoOrientation.Convert(orientation.Value));
        }

        [Fact]
        public void AQuarterTurnInvertsThePixelAspectRatio()
        {
            // A quarter turn inverts the ratio: 4/3 becomes 3/4 = 0.75. A half turn leaves it as
            // it is.
            Assert.Equal(0.75, new VideoOrientation(VideoOrientationEnum.Rotated90).GetTransformedAspectRatio(4.0 / 3.0), 9);
            Assert.Equal(4.0 / 3.0, new VideoOrientation(VideoOrientationEnum.Rotated180).GetTransformedAspectRatio(4.0 / 3.0), 9);
        }

        [Fact]
        public void ConversionOutputTakesTheProfileExtensionWhicheverIsSetLast()
        {
            var profile = new VideoAudioEncodingProfile("p", "mp4", MediaContainerType.MP4, 1280, 720, 2000, 128, 30);

            var doc = new ConversionDocument();
            // The profile's extension replaces ".mov" whether the path is set before or after the
            // profile.
            doc.OutputPath = new Uri("file:///tmp/out.mov");
            doc.EncodingProfile = profile;
            Assert.Equal("file:///tmp/out.mp4", doc.OutputPath.AbsoluteUri);

            var doc2 = new ConversionDocument();
            doc2.EncodingProfile = profile;
            doc2.OutputPath = new Uri("file:///tmp/out.mov");
            Assert.Equal("file:///tmp/out.mp4", doc2.OutputPath.AbsoluteUri);

            // A path without an extension is left as it is; the whole input is used until cues are set.
            doc2.OutputPath = new Uri("file:///tmp/out");
            Assert.Equal("file:///tmp/out", doc2.OutputPath.AbsoluteUri);
            Assert.Equal(long.MinValue, doc2.CueIn);
            Assert.Equal(long.MaxValue, doc2.CueOut);
        }

        [Fact]
        public void ContainerAndExtensionStayInStep()
        {
            var profile = new AudioEncodingProfile("a", "m4a", MediaContainerType.M4A, AudioFormatType.AAC, 128, 44100, 2);
            // The extension, with its dot, follows the container type. Setting the container to
            // NONE throws ArgumentException.
            Assert.Equal(".m4a", profile.Extension);
            profile.MediaContainerType = MediaContainerType.AVC_in_MP4;
            Assert.Equal(".mp4", profile.Extension);
            Assert.Throws<ArgumentException>(() => profile.MediaContainerType = MediaContainerType.NONE);
        }

        [Fact]
        public void OutputNodeTypeComesFromTheProfile()
        {
            // The node type follows the class of the profile, and a null profile gives None.
            Assert.Equal(CaptureDocumentOutputNodeType.VideoAudio, new CaptureDocumentOutputNode(0, new VideoAudioEncodingProfile()).Type);
            Assert.Equal(CaptureDocumentOutputNodeType.Audio, new CaptureDocumentOutputNode(1, new AudioEncodingProfile()).Type);
            Assert.Equal(CaptureDocumentOutputNodeType.None, new CaptureDocumentOutputNode(2, null).Type);
        }

        [Theory]
        [InlineData(0, 0, 1.5, 1)]     // outside the frame
        [InlineData(0.6, 0, 0.4, 1)]   // origin right of the far corner
        public void RecordingCropMustBeANormalisedTopLeftArea(double x0, double y0, double x1, double y1)
        {
            var crop = new Rect2(new Vector2(x0, y0), new Vector2(x1, y1));
            // The crop is given in fractions of the frame. A corner beyond 1, or a first corner to
            // the right of the second, is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => new RecordingDestFileDescriptor(new Uri("file:///tmp/a.mp4"), new VideoOrientation(VideoOrientationEnum.Normal), crop));
        }

        [Fact]
        public void RecordingDocumentHasNoDurationLimitUntilOneIsSet()
        {
            var doc = new RecordingDocument();
            doc.DestFileDescriptorMap[0] = new RecordingDestFileDescriptor(new Uri("file:///tmp/a.mp4"));
            // A descriptor made from a path alone has an invalid crop area, which means no crop is
            // set.
            Assert.Equal(long.MaxValue, doc.MaxRecordingDuration);
            Assert.False(doc.DestFileDescriptorMap[0].CropToArea.IsValid);
        }
    }
}
