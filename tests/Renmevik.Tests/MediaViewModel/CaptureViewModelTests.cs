/*
 * Drives CaptureViewModel with a fake platform recorder. Selecting a camera creates a new local
 * match, and starting a recording writes into its first scene. The first test checks where the
 * file goes, and that a stop reporting an invalid file drops the match for a fresh one. The second
 * records a sensor data stream alongside and checks that its samples are shifted to the video's
 * start and written to a CSV. Both create the library folder first, and the second sets the shared
 * library session and clears it at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Renmevik.Library.Base;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Model.Data;
using Renmevik.Model.LibraryExtension;
using Renmevik.Model.Session;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.MediaComponent;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Media;
using Xunit;

namespace Renmevik.Tests.MediaViewModel
{
    /// <summary>
    /// Recording from a camera into the first scene of a new local match.
    /// </summary>
    [Collection("LocalStore")]
    public class CaptureViewModelTests : LocalStoreTestBase
    {
        [Fact]
        public void RecordingGoesToTheSceneFolderAndABrokenFileGivesAFreshMatch()
        {
            Directory.CreateDirectory(m_libraryPath);
            var context = new PresenterData("en-US", new[] { "en-US" });
            var recorder = new CaptureFakes.VideoRecorder();
            var camera = new CaptureFakes.Device { Path = "back", HasVideo = true, HasAudio = true };
            var profile = new VideoAudioEncodingProfile("hd", "HD", MediaContainerType.MP4, 1280, 720, new FrameRate(30, 1), 4000, 128, 30);
            var platform = CaptureFakes.Platform(recorder, new List<ICaptureDevice> { camera }, new List<IEncodingProfile> { profile });
            var capture = new CaptureViewModel(new CaptureComponentFactory(platform, null), context.GlobalCacheManager);
            var states = new List<RecorderState>();
            // Collects each new state so the order of transitions can be checked.
            capture.RecorderStateChanged += (oldState, newState) => states.Add(newState);
            Exception stopError = null;
            capture.RecordingStopped += error => stopError = error;

            // Selecting the device makes the view model create its current match, so the match is
            // read only after this call.
            capture.SelectDevice(camera, null);
            IPresenterItemMatch match = capture.CurrentDocument;
            IPresenterItemScene scene = match.SceneList[0];
            capture.StartRecord(VideoOrientationEnum.Rotated90);

            // PreviewReady comes from selecting the device and Recording from StartRecord.
            Assert.Equal(new[] { RecorderState.PreviewReady, RecorderState.Recording }, states);
            Assert.Same(profile, recorder.CaptureDocument.CaptureDocumentOutputNodes[0].EncodingProfile);
            RecordingDestFileDescriptor dest = recorder.RecordingDocument.DestFileDescriptorMap[0];
            // The file is named after the scene and placed in the scene's media folder.
            Assert.Equal(Path.Combine(scene.MediaRootDir, scene.Name + ".mp4"), dest.DestPath.LocalPath);
            Assert.Equal(VideoOrientationEnum.Rotated90, dest.VideoOrientation.Value);
            // The thumbnail is tied to the selected device's path, "back".
            Assert.Equal("back", recorder.RecordingDocument.ThumbnailDescriptor.CaptureDevicePath);

            // IsRecordedFileValid set to false marks the written file as unusable.
            var broken = new MediaRecorderException(MediaRecorderErrorType.Unknown) { IsRecordedFileValid = false };
            recorder.Stopped(0, 1000, broken);

            Assert.Same(broken, stopError);
            Assert.Null(capture.LastRecordedDocument);
            // After a broken recording there is no last document, and the match is replaced by a
            // new one whose first scene has no device tracks.
            Assert.NotSame(match, capture.CurrentDocument);
            Assert.Empty(capture.CurrentDocument.SceneList[0].DeviceTrackList);
        }

        /// <summary>
        /// A minimal data value that only reports int as its type.
        /// </summary>
        class Beat : IDataValue
        {
            public Type ValueType { get { return typeof(int); } }
        }

        public class SessionProxy : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                // Only the deserializer factory is served; any other call on the session throws.
                if (method.Name == "get_Factory") return new DocumentDeserializerFactory(null);
                throw new NotImplementedException(method.Name);
            }
        }

        [Fact]
        public void AGoodRecordingStopsAndMovesTheSceneSensorSamplesToTheFile()
        {
            Directory.CreateDirectory(m_libraryPath);
            var context = new PresenterData("en-US", new[] { "en-US" });
            var recorder = new CaptureFakes.VideoRecorder();
            var camera = new CaptureFakes.Device { Path = "back", HasVideo = true };
            var profile = new VideoAudioEncodingProfile("hd", "HD", MediaContainerType.MP4, 1280, 720, new FrameRate(30, 1), 4000, 128, 30);
            var platform = CaptureFakes.Platform(recorder, new List<ICaptureDevice> { camera }, new List<IEncodingProfile> { profile });
            var capture = new CaptureViewModel(new CaptureComponentFactory(platform, null), context.GlobalCacheManager);
            Exception stopError = null;
            capture.RecordingStopped += error => stopError = error;
            capture.SelectDevice(camera, null);
            IPresenterItemScene scene = capture.CurrentDocument.SceneList[0];
            // Set on the TxManager singleton before the data source is created, and cleared at the
            // end of the test.
            TxManager.Instance.LibrarySession = DispatchProxy.Create<ILibrarySession, SessionProxy>();
            var source = (DataSource)scene.DataSourceManager.CreateDataSource(new DataSourceInfo { Tag = "hr" });
            IDataStream beats = source.AddDataStream("bpm", typeof(int));
            // The source is marked as recording before StartRecord.
            source.IsRecording = true;

            capture.StartRecord(VideoOrientationEnum.Rotated90);
            // A value at 5200, added after recording started.
            scene.DataSourceManager.GetDataStreamFromTag("bpm").AddDataValue(5200, new Beat());
            Directory.CreateDirectory(scene.MediaRootDir); // where a real recorder writes the file
            // First written video sample at 5000, duration 100000.
            recorder.Stopped(5000, 100000);

            Assert.Null(stopError);
            // 5200 minus the 5000 start gives the sample key 200.
            Assert.Equal(200, ((DataStream)beats).Samples[0].Key);
            // At least one of the scene's device tracks has no Extension set.
            Assert.Contains(scene.DeviceTrackList, track => track.Extension == null);
            // The CSV is named from the source tag and the scene's reference id, and holds the
            // stream name with the shifted time.
            Assert.Contains("bpm,200,", File.ReadAllText(Path.Combine(scene.MediaRootDir, "hr_scene" + scene.ReferenceId + ".csv")));
            TxManager.Instance.LibrarySession = null;
        }
    }
}
