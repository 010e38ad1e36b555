using System;
using System.ComponentModel;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.Windows.Input;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Audio Annotation Recording Finished Signature
    /// </summary>
    /// <param name="sender">AudioAnnotationPlayerAndRecorderViewModel</param>
    /// <param name="annotatableItem">AnnotatableItem used to be annotated</param>
    public delegate void AudioRecordingFinishedHandler(IAudioAnnotationPlayerAndRecorderViewModel sender, IAnnotatableItem annotatableItem);

    /// <summary>
    /// Audio Annotation Player And Recorder ViewModel.
    /// </summary>
    public interface IAudioAnnotationPlayerAndRecorderViewModel : IMainViewModel, ICommandBinding, INotifyPropertyChanged, IDisposable
    {
        #region Annotatable Item
        /// <summary>
        /// AnnotatableItem in UI
        /// </summary>
        IAnnotatableItem AnnotatableItem
        {
            // The item whose audio annotation is played, recorded or deleted. The Can* and Is*
            // properties describe this item.
            get;
            set;
        }
        #endregion

        #region Play
        /// <summary>
        /// Start Play from the begining
        /// </summary>
        void StartPlay();

        /// <summary>
        /// Stop Play
        /// </summary>
        void StopPlay();

        /// <summary>
        /// Play Enabled or not
        /// </summary>
        bool IsPlayingEnabled { get; }

        /// <summary>
        /// Can StartPlay
        /// </summary>
        bool CanStartPlay{get;}
        
        /// <summary>
        /// Can StopPlay
        /// </summary>
        bool CanStopPlay{get;}

        /// <summary>
        /// Is Playing
        /// </summary> 
        bool IsPlaying{get;}
        
        /// <summary>
        /// Play Position
        /// </summary>
        long PlayingPosition { get; }
        
        /// <summary>
        /// Duration of current audio file
        /// </summary>
        long PlayingDuration { get; }

        #endregion

        #region Recording
        /// <summary>
        /// Start Recording audio annotation
        /// </summary>
        void StartRecord();

        /// <summary>
        /// Stop Recording audio annotation
        /// </summary>
        void StopRecord();

        /// <summary>
        /// Recording audio annotation is enabled
        /// </summary>
        bool IsRecordingEnabled { get; }

        /// <summary>
        /// Can StartRecord
        /// </summary>
        bool CanStartRecord { get; }

        /// <summary>
        /// Can StopRecord
        /// </summary>
        bool CanStopRecord {get;}

        /// <summary>
        /// Is recording audio annotation
        /// </summary>
        bool IsRecording { get; }

        /// <summary>
        /// Duration 
        /// </summary>
        long RecordedDuration { get; }

        #endregion

        #region Delete audio annotation
        /// <summary>
        /// Can delete audio annotation
        /// </summary>
        bool CanDelete { get; }

        /// <summary>
        /// Delete audio annotation
        /// </summary>
        void Delete();
        #endregion

        /// <summary>
        /// Last Error
        /// </summary>
        Exception LastError { get; }

        /// <summary>
        /// Audio Recording Finished
        /// </summary>
        event AudioRecordingFinishedHandler AudioRecordingFinished;
    }
}
