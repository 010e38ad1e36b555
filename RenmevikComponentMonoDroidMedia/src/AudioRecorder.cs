/*
 * Abstract base for Android audio recorders. It leaves every recording operation, the state and
 * the recorded duration abstract for subclasses, declares the state-change and recording-stopped
 * events, and takes its disposal handling from DisposableObject.
 */
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;

namespace Renmevik.Component.MonoDroidMedia
{
    public abstract class AudioRecorder : DisposableObject, IAudioRecorder
    {
        public abstract ICaptureDocument CaptureDocument { get; }

        public abstract IRecordingDocument RecordingDocument { get; }

        public abstract void StartRecord(IRecordingDocument recordingDocument);

        /// <summary>
        /// Omitting the argument passes false, and what an immediate stop changes is up to the
        /// subclass.
        /// </summary>
        public abstract void StopRecord(bool stopImmediately = false);

        public abstract bool CanPauseRecord { get; }

        public abstract void PauseRecord();

        public abstract void ResumeRecord();

        public abstract RecorderState State { get; }

        public abstract long RecordedDuration { get; }

        /// <summary>This event is raised every time our current state changes</summary>
        public event MediaRecorderStateChangedHandler StateChanged;
        /// <summary>This event is raised once a recording has stopped.</summary>
        public event RecordingStoppedHandler RecordingStopped;
    }
}
