/*
 * Contract for recording an audio comment on an annotatable item into a recording document,
 * exposing the duration, the state, and events on state change and stop.
 */
using System;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Records an audio comment for an annotatable item.
    /// </summary>
    public interface IAudioAnnotationRecorder : IDisposable
    {
        void StartRecord(IAnnotatableItem annotatableItem, IRecordingDocument recordingDocument);
        void StopRecord();
        long RecordedDuration { get; }
        RecorderState State { get; }
        event AudioAnnotationRecorderStateChangedHandler StateChanged;
        event AudioAnnotationRecorderRecordingStoppedHandler RecordingStopped;
    }
}
