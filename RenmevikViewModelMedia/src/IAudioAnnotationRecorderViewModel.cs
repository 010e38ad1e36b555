/*
 * Declares the contract for a recorder view model that records for an IAnnotatableItem.
 * StartRecord takes the item and StopRecord takes nothing. One event reports old and new
 * RecorderState pairs, and the other reports a stop with its item and an Exception. It also
 * inherits the base and activatable view model contracts.
 */
using System;
using Renmevik.Component.Media;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Media
{
    public delegate void AudioAnnotationRecorderStateChangedHandler(IAnnotatableItem annotatableItem, RecorderState oldState, RecorderState newState);
    public delegate void AudioAnnotationRecorderRecordingStoppedHandler(IAnnotatableItem annotatableItem, Exception error);

    public interface IAudioAnnotationRecorderViewModel : IViewModelBase, IActivatableViewModel
    {
        void StartRecord(IAnnotatableItem annotatableItem);

        void StopRecord();

        RecorderState RecorderState { get; }

        Int64 RecordedDuration { get; }

        event AudioAnnotationRecorderStateChangedHandler RecorderStateChanged;
        event AudioAnnotationRecorderRecordingStoppedHandler RecordingStopped;
    }
}
