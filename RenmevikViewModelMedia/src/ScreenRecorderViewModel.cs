/*
 * Screen recording built on a CaptureViewModel that the constructor configures with a
 * ScreenCaptureDevice and a fixed encoding profile. StartRecordAsync and StopRecordAsync run the
 * capture calls on a worker thread and block there on manual-reset events. Those events are set by
 * the capture view model's RecorderStateChanged and RecordingStopped handlers, so an awaiting
 * caller resumes only after the recorder reports Recording or a stop. After each start attempt, a
 * DispatcherTimer raises RecordingDuration notifications every 300 ms while recording. The
 * protected helpers copy a finished file into a new match's media folder, attach it as a scene
 * track with a thumbnail, and register the match, deleting the match on failure. State properties
 * read the capture view model on each access and return defaults once Dispose has cleared it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Math;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Common;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// SaveRecordingToDocument fills the three ref arguments with defaults (keep true, a
    /// timestamped name, collection -1) and calls this on a thread-pool thread. The provider can
    /// overwrite any of the three before the values are used.
    /// </summary>
    public interface IScreenRecorderInfoProvider
    {
        void GetStoreInfo(ref bool keep, ref string name, ref int destinationCollection);
    }

    public interface IScreenRecorderViewModel : INotifyPropertyChanged, IDisposable
    {
        event WillRecordHandler WillRecord;
        event DidSaveRecordingHandler DidSaveRecording;

        IScreenRecorderInfoProvider ScreenRecorderInfoProvider
        {
            set;
        }
        Rect2 CropToArea
        {
            get;
            set;
        }

        string RecordingBaseName
        {
            get;
            set;
        }

        Exception Error
        {
            get;
        }

        Task StartRecordAsync();

        Task StopRecordAsync(bool keep = true);

        Task ToggleRecordAsync();

        bool CanToggleRecord
        {
            get;
            set;
        }

        void Pause();

        void Resume();

        void TogglePause();

        void EnterTransition();

        void ExitTransition();

        bool IsInRecording
        {
            get;
        }

        RecorderState State
        {
            get;
        }

        long RecordingDuration
        {
            get;
        }
    }

    /// <summary>
    /// In StopRecordAsync the match is the capture view model's LastRecordedDocument; in
    /// SaveRecordingToDocument it is the newly committed match.
    /// </summary>
    public delegate void DidSaveRecordingHandler(IScreenRecorderViewModel sender, IPresenterItemMatch match);

    public class ScreenRecorderViewModel : BindableObject, IScreenRecorderViewModel
    {
        /// <summary>
        /// Set only by EnterTransition when it paused a live recording, and read by ExitTransition
        /// so that only such pauses are resumed automatically. Pause clears it, so a manual pause
        /// during a transition is not undone.
        /// </summary>
        private bool m_pausedForTransition = false;
        /// <summary>
        /// Starts as Rect2.Invalid() and is passed unchanged to StartRecord until CropToArea is
        /// assigned a checked value.
        /// </summary>
        private Rect2 m_cropToArea = Rect2.Invalid();
        /// <summary>
        /// StartRecordAsync clears this field directly, so the reset raises no Error notification.
        /// </summary>
        private Exception m_internalError = null;

        public event WillRecordHandler WillRecord;
        public event DidSaveRecordingHandler DidSaveRecording;

        /// <summary>
        /// Null whenever duration polling is off. StartRecordingDurationPollster creates a timer
        /// only when this is null, so repeated starts do not stack timers.
        /// </summary>
        private DispatcherTimer m_timer = null;

        private IPresenterContext m_presenterContext;
        private IVideoComponentFactory m_videoComponentFactory;

        private CaptureViewModel m_captureViewModel = null;
        private ICaptureComponentFactory m_captureComponentFactory = null;

        /// <summary>
        /// A gate set from outside, combined in CanToggleRecord with the recorder's own readiness.
        /// </summary>
        private bool m_canToggleRecord = true;

        /// <summary>
        /// Both events are manual-reset. Each is reset on the worker thread just before its capture
        /// call and then waited on with no timeout. The await completes only once the matching
        /// handler sets the event; a Set left over from an earlier cycle is cleared by the Reset.
        /// </summary>
        private EventWaitHandle m_recordingCompletedEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
        private EventWaitHandle m_recordingStartedEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Handlers are attached only after SelectDevice, so any events raised while the device is
        /// selected are not handled here. Dispose detaches the same three handlers.
        /// </summary>
        public ScreenRecorderViewModel(IPresenterContext presenterContext, IVideoComponentFactory videoComponentFactory, ICaptureComponentFactory captureComponentFactory)
        {
            m_presenterContext = presenterContext;
            m_videoComponentFactory = videoComponentFactory;
            m_captureComponentFactory = captureComponentFactory;

            m_captureViewModel = new CaptureViewModel(captureComponentFactory, presenterContext.GlobalCacheManager);

            m_captureViewModel.SelectDevice(new ScreenCaptureDevice(), this.GetRecordingEncodingProfile());

            m_captureViewModel.PropertyChanged += OnCaptureViewModelPropertyChanged;
            m_captureViewModel.RecorderStateChanged += OnCaptureViewModelRecorderStateChanged;
            m_captureViewModel.RecordingStopped += OnCaptureViewModelRecordingStopped;
        }

        /// <summary>
        /// The getter is protected. When no provider is set, SaveRecordingToDocument keeps its
        /// default name, keep flag and collection.
        /// </summary>
        public IScreenRecorderInfoProvider ScreenRecorderInfoProvider
        {
            protected get;
            set;
        }

        public Rect2 CropToArea
        {
            get
            {
                return m_cropToArea;
            }

            // Coordinates are fractions of the screen. For example, P00 (0.1, 0.2) with P11 (0.9,
            // 0.8) is accepted, while P00.X 0.9 with P11.X 0.5 fails the origin check. Because the
            // comparisons are strict, a zero-width or zero-height area passes.
            set
            {
                if (value.P00.X < 0.0 || value.P00.X > 1.0 ||
                    value.P11.X < 0.0 || value.P11.X > 1.0 ||
                    value.P00.Y < 0.0 || value.P00.Y > 1.0 ||
                    value.P11.Y < 0.0 || value.P11.Y > 1.0)
                {
                    throw new ArgumentException("Invalid crop area. Area coordiantes must be comprised between 0 and 1");
                }
                if (value.P00.X > value.P11.X || value.P00.Y > value.P11.Y)
                {
                    throw new ArgumentException("Invalid crop area. Origin (P00) must be top-left");
                }

                m_cropToArea = value;
            }
        }

        /// <summary>
        /// Forwards to the capture view model's DocumentBaseName. After Dispose the getter returns
        /// null and values that are set are dropped.
        /// </summary>
        public string RecordingBaseName
        {
            get
            {
                if (m_captureViewModel != null)
                {
                    return m_captureViewModel.DocumentBaseName;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (m_captureViewModel == null)
                {
                    return;
                }
                m_captureViewModel.DocumentBaseName = value;
            }
        }

        public Exception Error
        {
            get
            {
                return m_internalError;
            }
            // Same-value assignments are ignored. A change notification is raised only when the
            // new value is non-null, so clearing the error is silent.
            protected set
            {
                if (value == m_internalError)
                {
                    return;
                }

                m_internalError = value;
                if (m_internalError != null)
                {
                    RaisePropertyChanged("Error");
                }
            }
        }

        #region Recording state

        public async Task StartRecordAsync()
        {
            m_internalError = null;

            try
            {
                // WillRecord runs synchronously on the caller's thread before capture begins. An
                // exception from a handler lands in the catch below, and no recording is started.
                if (this.WillRecord != null)
                {
                    this.WillRecord(this);
                }

                // The blocking wait runs on a thread-pool thread. It ends only when
                // OnCaptureViewModelRecorderStateChanged sees the Recording state; a start that
                // never reaches Recording leaves this task pending.
                await Task.Run(() =>
                {
                    m_recordingStartedEvent.Reset();
                    m_captureViewModel.StartRecord(VideoOrientationEnum.Default, this.m_cropToArea);
                    
                    m_recordingStartedEvent.WaitOne();
                });

                // Raised once the recorder has reported Recording, so bindings read the new state.
                RaisePropertyChanged("IsInRecording");
            }
            catch (Exception e)
            {
                Error = e;
            }

            // The poller starts even after a failed start. PollRecordingDuration raises
            // notifications only while IsInRecording is true, so a failed start produces ticks
            // without notifications.
            StartRecordingDurationPollster();
        }

        public async Task StopRecordAsync(bool keep = true)
        {
            try
            {
                // The poller is stopped first, so no duration notifications are raised while the
                // recording is being finalised.
                StopRecordingDurationPollster();
                
                await Task.Run(() =>
                {
                    m_recordingCompletedEvent.Reset();

                    // Stopping with keep true and cancelling with keep false both end in
                    // RecordingStopped. That handler sets the completed event the worker is
                    // waiting on.
                    if (keep)
                    {
                        m_captureViewModel.StopRecord();
                    }
                    else
                    {
                        m_captureViewModel.CancelRecord();
                    }

                    m_recordingCompletedEvent.WaitOne();
                });

                RaisePropertyChanged("IsInRecording");
            }
            catch (Exception e)
            {
                // On failure, bindings are refreshed and the error is stored. The early return
                // means DidSaveRecording is not raised.
                RaisePropertyChanged("IsInRecording");
                Error = e;
                return;
            }

            // Raised only for a kept recording that stopped without an exception, and it reports
            // the capture view model's last recorded document.
            if (keep && DidSaveRecording != null)
            {
                DidSaveRecording(this, m_captureViewModel.LastRecordedDocument);
            }
        }

        /// <summary>
        /// Decides from IsInRecording at the time of the call. Recording, RecordingPROTECTED and
        /// Paused lead to a kept stop; any other state leads to a start.
        /// </summary>
        public async Task ToggleRecordAsync()
        {
            if (IsInRecording)
            {
                await StopRecordAsync();
            }
            else
            {
                await StartRecordAsync();
            }
        }

        /// <summary>
        /// True only when the external flag is set and the recorder is Previewing, Recording or
        /// Paused. For example, an Idle recorder yields false even with the flag set.
        /// RecordingPROTECTED is not in the list, so in that state this returns false while
        /// IsInRecording returns true.
        /// </summary>
        public bool CanToggleRecord
        {
            get
            {
                if (m_captureViewModel == null)
                {
                    return false;
                }
                RecorderState captureViewModelState = m_captureViewModel.GetRecorderState();
                bool captureIsInReadyState = captureViewModelState == RecorderState.Previewing ||
                                             captureViewModelState == RecorderState.Recording ||
                                             captureViewModelState == RecorderState.Paused;
                return m_canToggleRecord && captureIsInReadyState;
            }
            // Notifies only on a real change of the flag. A change in recorder state is reported
            // by the capture event handlers instead.
            set
            {
                if (value == m_canToggleRecord)
                {
                    return;
                }

                m_canToggleRecord = value;
                this.RaisePropertyChanged("CanToggleRecord");
            }
        }

        /// <summary>
        /// Clearing the transition flag here keeps a later ExitTransition from resuming a pause
        /// made by the user.
        /// </summary>
        public void Pause()
        {
            if (m_captureViewModel.CanPauseRecord)
            {
                m_captureViewModel.PauseRecord();
            }
            m_pausedForTransition = false;
        }

        /// <summary>
        /// Leaves the transition flag untouched; ExitTransition clears it after resuming.
        /// </summary>
        public void Resume()
        {
            if (m_captureViewModel.CanPauseRecord)
            {
                m_captureViewModel.ResumeRecord();
            }
        }

        /// <summary>
        /// The state is read again for each branch. States other than Paused and Recording leave
        /// the recorder unchanged.
        /// </summary>
        public void TogglePause()
        {
            if (!m_captureViewModel.CanPauseRecord)
            {
                return;
            }

            if (m_captureViewModel.GetRecorderState() == RecorderState.Paused)
            {
                m_captureViewModel.ResumeRecord();
            }
            else if (m_captureViewModel.GetRecorderState() == RecorderState.Recording)
            {
                m_captureViewModel.PauseRecord();
            }
        }

        /// <summary>
        /// The flag must be set after Pause, because Pause clears it. If CanPauseRecord is false,
        /// the flag is still set, but the state stays Recording, so ExitTransition does nothing.
        /// </summary>
        public void EnterTransition()
        {
            if (this.State == RecorderState.Recording)
            {
                Pause();
                m_pausedForTransition = true;
            }
        }

        /// <summary>
        /// Resumes only a pause made by EnterTransition that is still in effect.
        /// </summary>
        public void ExitTransition()
        {
            if (this.State == RecorderState.Paused && m_pausedForTransition)
            {
                Resume();
                m_pausedForTransition = false;
            }
        }

        public bool IsInRecording
        {
            get
            {
                if (m_captureViewModel == null)
                {
                    return false;
                }
                // Previewing and Idle count as not recording here.
                RecorderState state = m_captureViewModel.GetRecorderState();
                // The screen recorder is Idle until it records (StartRecord starts only then).
                return (state == RecorderState.Recording ||
                        state == RecorderState.RecordingPROTECTED ||
                        state == RecorderState.Paused);
            }
        }

        #endregion

        /// <summary>
        /// Returns RecorderState.None once Dispose has cleared the capture view model.
        /// </summary>
        public RecorderState State
        {
            get
            {
                if (m_captureViewModel == null)
                {
                    return RecorderState.None;
                }

                return m_captureViewModel.GetRecorderState();
            }
        }

        /// <summary>
        /// Returns 0 after Dispose; otherwise it returns the capture view model's value unchanged.
        /// </summary>
        public long RecordingDuration
        {
            get
            {
                if (m_captureViewModel == null)
                {
                    return 0;
                }
                return m_captureViewModel.GetRecordedDuration();
            }
        }

        /// <summary>
        /// Declared with new, so it runs when called through this class or through
        /// IScreenRecorderViewModel, but not through a BindableObject-typed reference. Handlers are
        /// detached before the capture view model is disposed, so its teardown does not call back
        /// into this object. Nulling the field switches the state properties to their defaults.
        /// </summary>
        public new void Dispose()
        {
            if (m_captureViewModel != null)
            {
                m_captureViewModel.PropertyChanged -= OnCaptureViewModelPropertyChanged;
                m_captureViewModel.RecorderStateChanged -= OnCaptureViewModelRecorderStateChanged;
                m_captureViewModel.RecordingStopped -= OnCaptureViewModelRecordingStopped;

                m_captureViewModel.Dispose();
                m_captureViewModel = null;
            }
			
            StopRecordingDurationPollster();
        }

        /// <summary>
        /// Setting the completed event releases the worker waiting in StopRecordAsync. The reported
        /// error then replaces Error; a null error clears it without notification.
        /// </summary>
        private void OnCaptureViewModelRecordingStopped(Exception error)
        {
            m_recordingCompletedEvent.Set();

            this.Error = error;

            RaisePropertyChanged("IsInRecording");
            RaisePropertyChanged("State");
            RaisePropertyChanged("CanToggleRecord");
        }

        /// <summary>
        /// Only a transition into Recording releases the start wait in StartRecordAsync. Every
        /// transition refreshes the three state-derived properties.
        /// </summary>
        private void OnCaptureViewModelRecorderStateChanged(RecorderState oldState, RecorderState newState)
        {
            if (newState == RecorderState.Recording)
            {
                m_recordingStartedEvent.Set();
            }

            RaisePropertyChanged("IsInRecording");
            RaisePropertyChanged("State");
            RaisePropertyChanged("CanToggleRecord");
        }

        private void OnCaptureViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// DispatcherTimer ticks through the dispatcher of the thread that created it. With a 300
        /// ms interval, a 3-second recording yields about ten RecordingDuration notifications.
        /// </summary>
        private void StartRecordingDurationPollster()
        {
            if (m_timer == null)
            {
                m_timer = new DispatcherTimer();
                m_timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
                m_timer.Tick += PollRecordingDuration;
                m_timer.Start();
            }
        }

        private void StopRecordingDurationPollster()
        {
            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer = null;
            }
        }

        /// <summary>
        /// The null check ignores ticks that arrive once polling has stopped.
        /// </summary>
        private void PollRecordingDuration(object sender, EventArgs e)
        {
            if (m_timer == null)
            {
                return;
            }

            if (this.IsInRecording)
            {
                RaisePropertyChanged("RecordingDuration");
            }
        }

        /// <summary>
        /// Fixed values passed to SelectDevice at construction. They are not derived from the
        /// screen size or the crop area.
        /// </summary>
        private IVideoAudioEncodingProfile GetRecordingEncodingProfile()
        {
            IVideoAudioEncodingProfile result = new VideoAudioEncodingProfile();

            result.FrameRate = new FrameRate(30);
            result.VideoSize = new System.Windows.Size(1920, 1080);
            result.KeyFrameInterval = 10;
            result.VideoKbps = 5120000;

            result.AudioFormatType = AudioFormatType.AAC;
            result.AudioSamplingRate = 44100;
            result.AudioKbps = 65536;
            result.AudioChannelCount = 1;

            return result;
        }

        /// <summary>
        /// A null or empty path, or a file that no longer exists, is ignored.
        /// </summary>
        protected void DiscardRecording(string recordingFilePath)
        {
            if (String.IsNullOrEmpty(recordingFilePath))
            {
                return;
            }

            if (File.Exists(recordingFilePath))
            {
                File.Delete(recordingFilePath);
            }
        }

        /// <summary>
        /// Defaults apply when no provider is set: kept, named with a timestamp, and collection -1.
        /// If the provider answers keep false, the file is deleted and no match is created.
        /// CreateMatch runs outside the try, so a failure there propagates to the caller and no
        /// match is discarded.
        /// </summary>
        protected async Task SaveRecordingToDocument(string recordingFilePath)
        {
            Boolean keep = true;
            Int32 destinationCollection = -1;
            String documentName = String.Format("Screen Recording - {0}", DataFormatter.CreateUniversalSortableNameFromDateTime(DateTime.Now));
            
            if (ScreenRecorderInfoProvider != null)
            {
                await Task.Run(() =>
                {
                    ScreenRecorderInfoProvider.GetStoreInfo(ref keep, ref documentName, ref destinationCollection);
                });
            }

            if (!keep)
            {
                DiscardRecording(recordingFilePath);
                return;
            }

            IPresenterItemMatch match = CreateMatch(documentName, destinationCollection);
            try
            {
                string date = DataFormatter.CreateUniversalSortableNameFromDateTime(DateTime.Now);
                // The destination name comes from the current timestamp inside the match's media
                // root. File.Copy without overwrite throws if the target already exists, and the
                // catch then deletes the match.
                string mediaPath = MediaHelper.BuildMediaFileName(match.MediaRootDir, date, ".mp4", true).LocalPath;
                String localRootDir = match.MediaRootDir;

                if (!Directory.Exists(localRootDir))
                {
                    Directory.CreateDirectory(localRootDir);
                }

                File.Copy(recordingFilePath, mediaPath);

                // The source is deleted only after the copy succeeds, so a failed copy leaves the
                // original recording in place.
                if (File.Exists(recordingFilePath))
                {
                    File.Delete(recordingFilePath);
                }

                AttachMediaAndCommitMatch(match, mediaPath);
                if (DidSaveRecording != null)
                {
                    DidSaveRecording(this, match);
                }

            }
            catch (Exception e)
            {
                // Any failure in copying, attaching or notifying stores the error and deletes the
                // match, including any scene already added to it.
                Error = e;
                DiscardMatch(match);
            }
        }

        /// <summary>
        /// Builds the same kind of timestamped media path as SaveRecordingToDocument, but returns
        /// it as an absolute file URI string instead of a local path.
        /// </summary>
        protected String CreateMediaPathFor(IPresenterItemMatch match)
        {
            String fileName = DataFormatter.CreateUniversalSortableNameFromDateTime(DateTime.Now);
            String newPath = MediaHelper.BuildMediaFileName(match.MediaRootDir, fileName, ".mp4", true).LocalPath;
            Uri uri = new Uri(newPath);

            newPath = uri.AbsoluteUri.ToString();

            return newPath;
        }

        /// <summary>
        /// A collection of -1 means none is given: the temp match is then created without a date or
        /// collection. Any other value is passed on with the current time.
        /// </summary>
        protected IPresenterItemMatch CreateMatch(String documentName, int destinationCollection)
        {
            IPresenterItemMatch match = null;
            
            if (destinationCollection == -1)
            {
                match = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true);
            }
            else
            {
                match = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true, DateTime.Now, destinationCollection);
            }

            match.Name = documentName;
            return match;
        }
    	
        /// <summary>
        /// The order of steps matters. The file must exist, then a scene named after the match is
        /// added, and then the media properties are read. Those properties feed the device track. A
        /// thumbnail named SceneThumbnail plus the scene id is written into the scene's media root.
        /// Only after these steps is the match added to the global cache and its MediaAreLocal flag
        /// persisted. Any exception propagates to SaveRecordingToDocument, which deletes the match.
        /// </summary>
        protected void AttachMediaAndCommitMatch(IPresenterItemMatch match, string mediapath)
        {
            IMediaInfo mediaInfo = m_presenterContext.MediaManager.CreateMediaInfo(new Uri(mediapath));
            mediaInfo.Init(null);
            if (!mediaInfo.FileExists)
            {
                throw new Exception("ScreenRecorderViewModel: Retrieving screen recording has failed - file does not exist");
            }

            IPresenterItemScene scene = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempScene(true);
            if (!String.IsNullOrEmpty(match.Name))
            {
                scene.Name = match.Name;
            }
            match.AddScene(scene);

            using (var propertyFinder = m_videoComponentFactory.CreateMediaPropertiesRetriever())
            {
                MediaProperties props = null;
                try
                {
                    props = propertyFinder.GetMediaProperties(mediapath);
                }
                catch (Exception e)
                {
                    throw new Exception("ScreenRecorderViewModel: Failed in retrieving recorded video file properties", e);
                }
                if (props == null)
                {
                    throw new Exception("ScreenRecorderViewModel: Failed in retrieving recorded video file properties");
                }

                scene.AddDeviceTrack(mediaInfo, props);

                using (var thumbnailCreator = m_videoComponentFactory.CreatePresenterItemThumbnailCreator())
                {
                    var thumbnailDescriptor = new ThumbnailDescriptor();
                    thumbnailDescriptor.MaxSize = MediaHelper.THUMBNAIL_MAX_WIDTH_OR_HEIGHT_FOR_SCENE;
                    thumbnailDescriptor.DestPath = new Uri(System.IO.Path.Combine(scene.MediaRootDir,
                       "SceneThumbnail" + scene.Id.ToString() + ".jpg"));
                    thumbnailCreator.CreateThumbnail(scene, thumbnailDescriptor);

                }

                m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.AddPresenterItem(match, true);
                match.MediaAreLocal = true;
                match.UpdateDB(PresenterItemPropertyEnum.MediaAreLocal);
            }
        }

        /// <summary>
        /// Deletes the match through its own DeleteMatch; the copied media file is not removed
        /// here.
        /// </summary>
        protected void DiscardMatch(IPresenterItemMatch match)
        {
            match.DeleteMatch();
        }		
    }
}
