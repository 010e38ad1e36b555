/*
 * Records a spoken comment on a segment of a temporary local match through
 * AudioAnnotationRecorderViewModel, with a fake platform recorder in place of the microphone. The
 * test checks the device and profile chosen and the file name derived from the segment. It also
 * checks that stopping the fake recorder attaches the comment to the segment.
 */
using System.Collections.Generic;
using System.IO;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.MediaComponent;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Media;
using Xunit;

namespace Renmevik.Tests.MediaViewModel
{
    /// <summary>
    /// A spoken comment recorded on a segment of a local match with the phone's microphone.
    /// </summary>
    [Collection("LocalStore")]
    public class AudioAnnotationRecorderViewModelTests : LocalStoreTestBase
    {
        [Fact]
        public void TheMicrophoneRecordsNearestTo64KbpsAndTheCommentLandsOnTheSegment()
        {
            Directory.CreateDirectory(m_libraryPath);
            var context = new PresenterData("en-US", new[] { "en-US" });
            IPresenterItemFactory items = context.GlobalCacheManager.PresenterItemFactory;
            IPresenterItemMatch match = items.CreateTempMatch(false);
            IPresenterItemScene scene = items.CreateTempScene(false);
            match.AddScene(scene);
            // The segment spans 0 to 1000 on the scene and is named "goal".
            IPresenterItemSegment segment = items.CreateSegment(scene, 0, 1000, "goal");

            // The recorder starts Ready so that StartRecord can move it to Recording.
            var recorder = new CaptureFakes.VideoRecorder { State = RecorderState.Ready };
            var camera = new CaptureFakes.Device { Path = "back", HasVideo = true, HasAudio = true };
            var mic = new CaptureFakes.Device { Path = "mic", HasAudio = true };
            // Two AAC profiles at 48 and 96 kbps: 48 is 16 from 64 and 96 is 32 away, so the low
            // one is expected.
            var low = new AudioEncodingProfile("low", "m4a", MediaContainerType.M4A, AudioFormatType.AAC, 48, 44100, 1);
            var mid = new AudioEncodingProfile("mid", "m4a", MediaContainerType.M4A, AudioFormatType.AAC, 96, 44100, 1);
            var platform = CaptureFakes.Platform(recorder, new List<ICaptureDevice> { camera, mic }, new List<IEncodingProfile> { low, mid });
            var annotation = new AudioAnnotationRecorderViewModel(new CaptureComponentFactory(platform, null));

            annotation.Activate(true);
            annotation.StartRecord((IAnnotatableItem)segment);

            Assert.Equal(RecorderState.Recording, annotation.RecorderState);
            // The audio-only device is chosen over the camera, which also has audio.
            Assert.Same(mic, recorder.CaptureDocument.CaptureDevices[0]);
            Assert.Same(low, recorder.CaptureDocument.CaptureDocumentOutputNodes[0].EncodingProfile);
            // The file name is the segment's creation date as a universal sortable name plus .m4a,
            // placed in the scene's media folder.
            string file = Path.Combine(scene.MediaRootDir, DataFormatter.CreateUniversalSortableNameFromDateTime(segment.CreatedDate) + ".m4a");
            Assert.Equal(file, recorder.RecordingDocument.DestFileDescriptorMap[0].DestPath.LocalPath);

            // Stopping the fake recorder completes the recording, which is what attaches the
            // comment.
            recorder.Stopped(0, 1000);

            var annotated = (IAnnotatableItem)segment;
            Assert.Equal(1, annotated.AnnotationCount);
            Assert.Equal(file, annotated.AudioCommentList[0].AudioURL.LocalPath);
        }
    }
}
