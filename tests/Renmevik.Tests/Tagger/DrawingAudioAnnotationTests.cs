/*
 * Checks that an audio annotation started from the drawing view model is counted on the segment
 * that owns the drawing. A temporary scene is added to a temporary match and holds a segment
 * spanning 0 to 1000. Fake capture devices supply a ready recorder, one microphone with audio and
 * one AAC profile, and the drawing's owner is view 0 of that segment. The test must start, then
 * stop, then raise the recorder's Stopped callback, in that order, before it reads the count.
 */
using System.Collections.Generic;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.MediaComponent;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    [Collection("LocalStore")]
    public class DrawingAudioAnnotationTests : LocalStoreTestBase
    {
        [Fact]
        public void AnAudioAnnotationStartedFromTheDrawingIsRecordedOnTheSegmentItBelongsTo()
        {
            // Makes sure the library folder under the test base's path exists before the presenter
            // data is built.
            System.IO.Directory.CreateDirectory(m_libraryPath);
            var items = new PresenterData("en-US", new[] { "en-US" }).GlobalCacheManager.PresenterItemFactory;
            IPresenterItemScene scene = items.CreateTempScene(false);
            items.CreateTempMatch(false).AddScene(scene);
            IPresenterItemSegment segment = items.CreateSegment(scene, 0, 1000, "goal");
            var recorder = new CaptureFakes.VideoRecorder { State = RecorderState.Ready };
            var mic = new CaptureFakes.Device { Path = "mic", HasAudio = true };
            var profile = new AudioEncodingProfile("low", "m4a", MediaContainerType.M4A, AudioFormatType.AAC, 48, 44100, 1);
            var platform = CaptureFakes.Platform(recorder, new List<ICaptureDevice> { mic }, new List<IEncodingProfile> { profile });
            var drawing = new DrawingViewModel(null, new DrawingSettings(), null, new CaptureComponentFactory(platform, null))
            {
                DrawingDocumentOwner = new DrawingDocumentSelector(segment, 0),
            };

            drawing.AddAudioAnnotationAndStartRecording();
            // Starting the annotation is expected to put the fake recorder into the Recording
            // state straight away.
            Assert.Equal(RecorderState.Recording, recorder.State);
            drawing.StopAudioAnnotationRecording();
            // Stopping the annotation only asks the recorder to stop. This call reports the
            // recorder as stopped over 0 to 1000, and the annotation count is read only after it.
            recorder.Stopped(0, 1000);

            Assert.Equal(1, ((IAnnotatableItem)segment).AnnotationCount);
        }
    }
}
