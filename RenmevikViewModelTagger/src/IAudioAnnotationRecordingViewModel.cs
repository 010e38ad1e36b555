using System;
using System.ComponentModel;
using System.Dynamic;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Audio Annotation Recording State Changed Handler Signature
    /// </summary>
    /// <param name="audioAnnotationRecordingViewModel">Audio Annotation Recording ViewModel</param>
    /// <param name="oldState">Old state of this AudioRecorder</param>
    /// <param name="newState">New state of this AudioRecorder</param>
    /// <param name="error">error, null if no error.</param> 
    public delegate void AudioAnnotationRecordingStateChangedHandler(IAudioAnnotationRecordingViewModel audioAnnotationRecordingViewModel, RecorderState oldState, RecorderState newState, Exception error);
    
    /// <summary>
    /// Audio Annotation Recording ViewModel
    /// </summary>
    /// <remarks>How stop can be called? 1. Called by UI 2. Called by this ViewModel because reaching duration limit.</remarks>
    public interface IAudioAnnotationRecordingViewModel : IViewModelBase, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// AnnotatableItem used to audio recording
        /// </summary>
        IAnnotatableItem AnnotatableItem { get; }
        
        /// <summary>
        /// AudioAnnotationNode in Recording for UI to bind
        /// </summary>
        IAudioAnnotationNode AudioAnnotationNode { get; }

        /// <summary>
        /// Start Recording
        /// </summary>
        void StartRecording();

        /// <summary>
        /// Stop Recording
        /// </summary>
        void StopRecording();

        /// <summary>
        /// Recording State Changed Event
        /// </summary>
        event AudioAnnotationRecordingStateChangedHandler RecordingStateChanged;
    }
}
