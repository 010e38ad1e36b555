using System;
using System.Collections.Generic;
using System.Reflection;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Library.Base;
using Renmevik.Model.Data;
using Renmevik.Model.Presenter;
using Xunit;

namespace Renmevik.Tests.MediaComponent
{
    public class SceneRecorderTests
    {
        /// <summary>
        /// A scene without a match, keeping the track, cues and sample shift it is given.
        /// </summary>
        public class SceneProxy : DispatchProxy
        {
            /// <summary>
            /// Every property setter the recorder calls is stored here under the property name
            /// without its "set_" prefix, so set_CueIn lands under "CueIn" and a test can read back
            /// values the interface does not expose.
            /// </summary>
            public Dictionary<string, object> Set = new Dictionary<string, object>();
            public Uri TrackMedia;
            public MediaProperties TrackProperties;
            public IDataSourceManager Sources;

            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    // With no match, the recorder has no match-level state to reach through the
                    // scene.
                    case "get_ParentMatch": return null;
                    case "get_DataSourceManager": return Sources;
                    // The first two arguments are the recorded file and its media properties; both
                    // are kept for the assertions.
                    case "AddDeviceTrack": TrackMedia = (Uri)args[0]; TrackProperties = (MediaProperties)args[1]; return null;
                    default:
                        if (method.Name.StartsWith("set_")) { Set[method.Name.Substring(4)] = args[0]; return null; }
                        throw new NotImplementedException(method.Name);
                }
            }
        }

        public class SourcesProxy : DispatchProxy
        {
            /// <summary>
            /// Each ShiftSampleTimes call appends its first argument, so the number of entries
            /// shows how often the samples were moved.
            /// </summary>
            public List<long> Shifts = new List<long>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == "ShiftSampleTimes") { Shifts.Add((long)args[0]); return null; }
                throw new NotImplementedException(method.Name);
            }
        }

        [Fact]
        public void ARecordedSceneGetsItsFileWithTheProfileTurnedByTheOrientation()
        {
            var recorder = new CaptureFakes.VideoRecorder();
            IPlatformCaptureComponentFactory platform = CaptureFakes.Platform(recorder);
            var scene = DispatchProxy.Create<IPresenterItemScene, SceneProxy>();
            // DispatchProxy.Create returns the interface type, but the object is a generated
            // SceneProxy subclass, so a cast through object reaches its fields.
            var sceneProxy = (SceneProxy)(object)scene;
            var sources = DispatchProxy.Create<IDataSourceManager, SourcesProxy>();
            sceneProxy.Sources = sources;

            var profile = new VideoAudioEncodingProfile("hd", "HD", MediaContainerType.MP4, 1280, 720, new FrameRate(30, 1), 4000, 128, 30);
            // The output node's key 0 has to match key 0 in DestFileDescriptorMap below for the
            // recording to find its file and orientation.
            var captureDocument = new SimpleCaptureDocument(new ScreenCaptureDevice(), null, new CaptureDocumentOutputNode(0, profile));
            var recording = new RecordingDocument();
            var dest = new Uri("file:///media/scene1.mp4");
            recording.DestFileDescriptorMap[0] = new RecordingDestFileDescriptor(dest, new VideoOrientation(VideoOrientationEnum.Rotated90));

            ISceneRecorder sceneRecorder = new CaptureComponentFactory(platform, null).CreateSceneRecorder(captureDocument);
            sceneRecorder.Scene = scene;
            IPresenterItemScene stoppedScene = null;
            sceneRecorder.RecordingStopped += (c, r, s, e) => stoppedScene = s;
            sceneRecorder.StartRecord(recording);
            Assert.Equal(RecorderState.Recording, sceneRecorder.State);
            // With 5000 as the fake's first argument and 100000000 as its second, the assertions
            // below expect a duration and cue-out of 100000000 and a sample shift of -5000.
            recorder.Stopped(5000, 100000000);

            Assert.Same(scene, stoppedScene);
            Assert.Equal(dest, sceneProxy.TrackMedia);
            MediaProperties props = sceneProxy.TrackProperties;
            // A quarter turn: the width carries the turn in its sign (see VideoOrientation).
            Assert.Equal(-720, props.Width);
            // The height takes the profile's width of 1280 once the quarter turn swaps the two
            // sides.
            Assert.Equal(1280, props.Height);
            Assert.Equal(100000000, props.Duration);
            Assert.Equal(30, props.FrameRateNumerator);
            // The cues cover the whole recording: in at 0 and out at the duration passed to
            // Stopped.
            Assert.Equal(0L, sceneProxy.Set["CueIn"]);
            Assert.Equal(100000000L, sceneProxy.Set["CueOut"]);
            // The sensor samples move to the first written video sample, not the clock at start.
            Assert.Equal(new[] { -5000L }, ((SourcesProxy)(object)sources).Shifts);
        }

        /// <summary>
        /// Plain settable lists let the second test give one device and two output nodes, keyed 0
        /// and 1 to match its two destination files.
        /// </summary>
        class CaptureDocument : ICaptureDocument
        {
            public IList<ICaptureDevice> CaptureDevices { get; set; }
            public IList<ICaptureDocumentOutputNode> CaptureDocumentOutputNodes { get; set; }
        }

        [Fact]
        public void ARecordingWritingTwoFilesShiftsTheSensorSamplesOnce()
        {
            var recorder = new CaptureFakes.VideoRecorder();
            IPlatformCaptureComponentFactory platform = CaptureFakes.Platform(recorder);
            var scene = DispatchProxy.Create<IPresenterItemScene, SceneProxy>();
            var sources = DispatchProxy.Create<IDataSourceManager, SourcesProxy>();
            ((SceneProxy)(object)scene).Sources = sources;

            var profile = new VideoAudioEncodingProfile("hd", "HD", MediaContainerType.MP4, 1280, 720, new FrameRate(30, 1), 4000, 128, 30);
            var captureDocument = new CaptureDocument
            {
                CaptureDevices = new List<ICaptureDevice> { new ScreenCaptureDevice() },
                CaptureDocumentOutputNodes = new List<ICaptureDocumentOutputNode> { new CaptureDocumentOutputNode(0, profile), new CaptureDocumentOutputNode(1, profile) }
            };
            var recording = new RecordingDocument();
            recording.DestFileDescriptorMap[0] = new RecordingDestFileDescriptor(new Uri("file:///media/scene1.mp4"), new VideoOrientation(VideoOrientationEnum.Normal));
            recording.DestFileDescriptorMap[1] = new RecordingDestFileDescriptor(new Uri("file:///media/scene1-hd.mp4"), new VideoOrientation(VideoOrientationEnum.Normal));

            ISceneRecorder sceneRecorder = new CaptureComponentFactory(platform, null).CreateSceneRecorder(captureDocument);
            sceneRecorder.Scene = scene;
            sceneRecorder.StartRecord(recording);
            recorder.Stopped(5000, 100000000);

            // The recording writes two files, yet the list holds a single -5000, so the shift
            // happens once per recording rather than once per file.
            Assert.Equal(new[] { -5000L }, ((SourcesProxy)(object)sources).Shifts);
        }
    }
}
