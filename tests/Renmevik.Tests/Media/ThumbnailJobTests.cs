using System;
using System.IO;
using System.Threading;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaGenerationService;
using Xunit;

namespace Renmevik.Tests.MediaComponent
{
    public class ThumbnailJobTests
    {
        // The platform's image creator (a device codec on the phone): writes what it was asked for.
        class RecordingImageCreator : IImageCreator
        {
            public Uri MediaPath;
            public ThumbnailDescriptor Descriptor;
            public IImage CreateMemoryImage(Uri mediaPath, FrameRate frameRate, VideoOrientationEnum videoOrientation, ThumbnailDescriptor thumbnailDescriptor) { return null; }
            public bool CreateFileImage(Uri mediaPath, FrameRate frameRate, VideoOrientationEnum videoOrientation, ThumbnailDescriptor thumbnailDescriptor)
            {
                MediaPath = mediaPath;
                Descriptor = thumbnailDescriptor;
                File.WriteAllText(thumbnailDescriptor.DestPath.LocalPath, "jpg");
                return true;
            }
            public void Dispose() { }
        }

        class Factory : IVideoComponentFactory
        {
            public RecordingImageCreator Creator = new RecordingImageCreator();
            public IImageCreator CreateImageCreator() { return Creator; }
            public IImageComposer CreateImageComposer() { throw new NotSupportedException(); }
            public IPresenterItemThumbnailCreator CreatePresenterItemThumbnailCreator() { throw new NotSupportedException(); }
            public IImageConverter CreateImageConverter() { throw new NotSupportedException(); }
            public IVideoConverter CreateVideoConverter() { throw new NotSupportedException(); }
            public IAudioConverter CreateAudioConverter() { throw new NotSupportedException(); }
            public IEncodingProfileEnumerator CreateConversionEncodingProfileEnumerator() { throw new NotSupportedException(); }
            public IMediaPropertiesRetriever CreateMediaPropertiesRetriever() { throw new NotSupportedException(); }
            public IMediaStreamComposer CreateMediaStreamComposer(ICaptureDevice captureDevice) { throw new NotSupportedException(); }
            public Renmevik.Component.MediaCore.IMediaBufferDevice CreateMediaBufferDevice() { throw new NotSupportedException(); }
            public Renmevik.Component.MediaCore.IVideoComposer CreateVideoComposer(ICompositionView compositionView) { throw new NotSupportedException(); }
            public IVideoPlayerInterfaceProvider CreateVideoDocumentPlayer(ICompositionView compositionView) { throw new NotSupportedException(); }
            public IAudioPlayer CreateAudioPlayer(ICompositionView compositionView) { throw new NotSupportedException(); }
        }

        [Fact]
        public void ThumbnailJobWritesTheSegmentThumbnailAtTheSyncedCueIn()
        {
            string root = Path.Combine(Path.GetTempPath(), "media-thumb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            try
            {
                var document = new Document { MediaRootDir = root };
                var scene = new Scene { DeviceTracks = new DeviceTrackList() };
                document.Scenes.Add(scene);
                scene.Parent = document.Scenes;
                var media = new Media { LocalURL = "scene1.mp4", VideoProperties = new MediaProperties { Width = 1280, Height = 720, FrameRateNumerator = 25, FrameRateDenominator = 1 } };
                var track = new DeviceTrack { TrackId = 0, SynchOffset = TimeSpan.FromTicks(2000) };
                track.MediaList.Add(new TrimmedMedia(media));
                scene.DeviceTracks.Add(track);
                var segment = new Segment { Scene = scene, CueIn = 500, Thumbnail = "thumbs.jpg" };

                var factory = new Factory();
                var manager = new MediaGenerationManager { VideoComponentFactory = factory, MediaManager = new MediaManager { MediaRootDirBasePath = root } };
                IMediaGenerationJob job = manager.CreateJobInSession(Guid.NewGuid(), MediaGenerationType.Thumbnail);
                job.Segment = segment;
                var done = new ManualResetEventSlim();
                job.BackgroundWorkCompleted += w => done.Set();
                job.Run();
                Assert.True(done.Wait(5000));

                Assert.Equal(Path.Combine(root, "scene1.mp4"), factory.Creator.MediaPath.LocalPath);
                Assert.Equal(2500, factory.Creator.Descriptor.Position);
                Assert.True(File.Exists(Path.Combine(root, "thumbs.jpg")));
                Assert.Equal("thumbs.jpg", segment.Thumbnail);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
