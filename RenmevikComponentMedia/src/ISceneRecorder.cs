/*
 * Records a scene into a recording document: start, stop (optionally immediately), and pause and
 * resume guarded by CanPauseResumeRecord. It exposes duration, state, a master clock and a preview
 * transport. It selects a data input device and reports state changes and stops.
 */
using System;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Records a scene from a capture document (video, audio and data).
    /// </summary>
    public interface ISceneRecorder : IDisposable
    {
        IPresenterItemScene Scene { get; set; }
        void StartRecord(IRecordingDocument recordingDocument);
        void StopRecord(bool stopImmediately = false);
        bool CanPauseResumeRecord { get; }
        void PauseRecord();
        void ResumeRecord();
        long GetRecordedDuration();
        RecorderState State { get; }
        IClock MasterClock { get; }
        IPreviewTransportControl PreviewTransportControl { get; }
        void SelectDataInputDevice(IDataCaptureDevice device);
        event SceneRecorderStateChangedHandler StateChanged;
        event SceneRecorderRecordingStoppedHandler RecordingStopped;
    }
}
