/*
 * Fakes for the platform side of capture. Platform returns a DispatchProxy for
 * IPlatformCaptureComponentFactory that hands out one shared VideoRecorder and enumerators over
 * the lists it was given. Any other factory call throws NotImplementedException naming the method,
 * so code under test that needs more fails loudly. NoCapabilities answers every call with a
 * default value. The recorder moves to Recording on StartRecord, and a test ends a recording by
 * calling Stopped itself.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;

namespace Renmevik.Tests.MediaComponent
{
    /// <summary>
    /// The platform side of capture (what 013 does on a phone): its devices, profiles and one
    /// video recorder.
    /// </summary>
    public static class CaptureFakes
    {
        /// <summary>
        /// The object from DispatchProxy.Create is itself a PlatformProxy, so the cast reaches its
        /// fields. Null lists become empty ones, so the enumerators never return null.
        /// </summary>
        public static IPlatformCaptureComponentFactory Platform(VideoRecorder recorder, List<ICaptureDevice> devices = null, List<IEncodingProfile> profiles = null)
        {
            var platform = DispatchProxy.Create<IPlatformCaptureComponentFactory, PlatformProxy>();
            var proxy = (PlatformProxy)(object)platform;
            proxy.Recorder = recorder;
            proxy.Devices = devices ?? new List<ICaptureDevice>();
            proxy.Profiles = profiles ?? new List<IEncodingProfile>();
            return platform;
        }

        public class PlatformProxy : DispatchProxy
        {
            public VideoRecorder Recorder;
            public List<ICaptureDevice> Devices;
            public List<IEncodingProfile> Profiles;

            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case "CreateVideoRecorder":
                    case "CreateAudioRecorder":
                        // Video and audio requests both return the same recorder. Each call stores
                        // the capture document passed first, replacing the previous one, so the
                        // recorder holds the document of the latest request.
                        Recorder.CaptureDocument = (ICaptureDocument)args[0];
                        return Recorder;
                    // Each call makes a new enumerator over the same list, so devices or profiles
                    // added later are visible through it.
                    case "CreateCaptureDeviceEnumerator": return new DeviceEnumerator { CaptureDevices = Devices };
                    case "CreateCaptureEncodingProfileEnumerator": return new ProfileEnumerator { EncodingProfiles = Profiles };
                    default: throw new NotImplementedException(method.Name);
                }
            }
        }

        /// <summary>
        /// A platform that can do none of the optional things (each capability false or 0).
        /// </summary>
        public class NoCapabilities : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                // Methods that return value types get their default (false, 0, the zero enum
                // value). Methods that return reference types get null.
                return method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        public class DeviceEnumerator : ICaptureDeviceEnumerator
        {
            public List<ICaptureDevice> CaptureDevices { get; set; }
            /// <summary>
            /// The accessors keep no handlers, so a change to the device list is never reported.
            /// </summary>
            public event CaptureDeviceListChangedHandler CaptureDeviceListChanged { add { } remove { } }
        }

        public class ProfileEnumerator : IEncodingProfileEnumerator
        {
            public List<IEncodingProfile> EncodingProfiles { get; set; }
        }

        public class Device : IVideoAudioCaptureDevice
        {
            public string Path { get; set; }
            public string Name { get { return Path; } }
            public bool IsFront { get; set; }
            public bool HasVideo { get; set; }
            public bool HasAudio { get; set; }
            /// <summary>
            /// Every profile is accepted, and two devices count as the same when their paths are
            /// equal.
            /// </summary>
            public bool SupportsEncodingProfile(IEncodingProfile encodingProfile) { return true; }
            public bool RefersToSameCaptureDevice(ICaptureDevice captureDevice) { return captureDevice.Path == Path; }
        }

        /// <summary>
        /// A recorder (of video, or of sound alone) whose clock stands at 7000 and that reports the
        /// recording's end when told.
        /// </summary>
        public class VideoRecorder : IVideoRecorder, IAudioRecorder, IClock
        {
            public event MediaRecorderStateChangedHandler StateChanged;
            public event RecordingStoppedHandler RecordingStopped;
            public ICaptureDocument CaptureDocument { get; set; }
            public IRecordingDocument RecordingDocument { get; private set; }
            /// <summary>
            /// The recorder is its own master clock, and its time never moves.
            /// </summary>
            public IClock MasterClock { get { return this; } }
            public long Time { get { return 7000; } }
            public bool CanPauseRecord { get { return false; } }
            public RecorderState State { get; set; } = RecorderState.PreviewReady;
            public long RecordedDuration { get; private set; }

            /// <summary>
            /// Keeps the recording document, then raises StateChanged with the old and new state so
            /// listeners see the move to Recording.
            /// </summary>
            public void StartRecord(IRecordingDocument recordingDocument)
            {
                RecordingDocument = recordingDocument;
                RecorderState oldState = State;
                State = RecorderState.Recording;
                StateChanged?.Invoke(this, oldState, State);
            }

            /// <summary>
            /// Called by tests to finish a recording. It stores the duration and goes back to
            /// PreviewReady without raising StateChanged, then raises RecordingStopped with the
            /// given values and error.
            /// </summary>
            public void Stopped(long firstSampleTimestamp, long duration, Exception error = null)
            {
                RecordedDuration = duration;
                State = RecorderState.PreviewReady;
                RecordingStopped?.Invoke(this, firstSampleTimestamp, duration, error);
            }

            /// <summary>
            /// These methods do nothing. A recording ends only through Stopped.
            /// </summary>
            public void StopRecord(bool stopImmediately = false) { }
            public void PauseRecord() { }
            public void ResumeRecord() { }
            public void Dispose() { }
        }
    }
}
