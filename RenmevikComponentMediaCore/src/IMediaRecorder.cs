/*
 * Declares a recorder that starts on a recording document and stops either immediately or not. It
 * exposes CanPauseRecord alongside pause and resume calls. StateChanged passes the old and new
 * RecorderState. RecordingStopped carries the first sample timestamp, the recorded duration and an
 * exception argument.
 */
using System;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public delegate void MediaRecorderStateChangedHandler(
        IMediaRecorder sender, RecorderState oldState, RecorderState newState);
public delegate void RecordingStoppedHandler(
        IMediaRecorder sender, long firstSampleTimestamp,
        long recordedDuration, Exception exception);
public interface IMediaRecorder : IDisposable
{
    event MediaRecorderStateChangedHandler StateChanged;
    event RecordingStoppedHandler RecordingStopped;
    ICaptureDocument CaptureDocument { get; }
    IRecordingDocument RecordingDocument { get; }
    void StartRecord(IRecordingDocument recordingDocument);
    void StopRecord(bool stopImmediately = false);
    bool CanPauseRecord { get; }
    void PauseRecord();
    void ResumeRecord();
    RecorderState State { get; }
    long RecordedDuration { get; }
}
