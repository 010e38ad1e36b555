using System;
using Renmevik.Api;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Controls;
using Renmevik.Model.Presenter;
using Renmevik.Tools.Interaction;
using Renmevik.ViewModel.Media;
using System.ComponentModel;
using System.Linq;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Holds the playback-control visibility flags, jump intervals and height inputs. DynamicHeight
    /// feeds the tagger layout's playback control rect.
    /// </summary>
    public class PlaybackControlsViewModel : BindableObject, IPlaybackControlsViewModel, INotifyPropertyChanged
    {
        #region Members
        /// <summary>
        /// A timer that is used to hide and show the SectorEditor button shortly after jogging starts or ends.
        /// </summary>
        LastActionDispatcherTimer m_controlsVisibilityTimer = new LastActionDispatcherTimer();

        #region Exposed Properties Backing Fields

        bool m_isEditable;
        bool m_hasSectorEditorButton;
        bool m_hasAddEventButton;
        bool m_hasJogWheel;
        bool m_hasLiveButton;
        bool m_hasJumpNegativeButton;
        bool m_hasJumpPositiveButton;
        bool m_hasRecordingStatusView;
        bool m_isRecording;
        double m_jumpNegativeSecs;
        double m_jumpPositiveSecs;
        bool m_isExpanded;
        bool m_isToolbarExpanded;
        bool m_isThinTimelineExpanded;
        bool m_isLargeTimelineExpanded1;
        bool m_isLargeTimelineExpanded2;
        bool m_isTimecodeExpanded;
        SectorMarkerDisplayMode m_sectorMarkerDisplayMode;
        SectorEditorButtonDisplayMode m_sectorEditorButtonDisplayMode;
        bool m_isPlayheadEnabled;
        bool m_isJogging;
        /// <summary>
        /// The static heights raise no change notification. The layout only sees new values on its
        /// next Update.
        /// </summary>
        float m_staticTimecodeHeight;
        float m_staticThinTimelineHeight;
        float m_staticLargeTimelineHeight;
        float m_staticToolbarHeight;
        bool m_areJoggingDependentControlsVisible;

        #endregion

        #endregion

        #region Constructors
        public PlaybackControlsViewModel()
        {
            m_isEditable = true;
            m_hasSectorEditorButton = true;
            m_hasAddEventButton = false;
            m_hasJogWheel = true;
            m_hasLiveButton = false;
            m_hasJumpNegativeButton = false;
            m_hasJumpPositiveButton = false;
            m_hasRecordingStatusView = false;
            m_isRecording = false;
            m_jumpNegativeSecs = 10;
            m_jumpPositiveSecs = 10;
            // Everything starts expanded, so DynamicHeight is the sum of all static heights, which
            // are zero until set.
            m_isExpanded = true;
            m_isToolbarExpanded = true;
            m_isThinTimelineExpanded = true;
            m_isLargeTimelineExpanded1 = true;
            m_isLargeTimelineExpanded2 = true;
            m_isTimecodeExpanded = true;
            m_sectorMarkerDisplayMode = SectorMarkerDisplayMode.Icon;
            m_isPlayheadEnabled = true;
            m_isJogging = false;
            m_areJoggingDependentControlsVisible = true;
        }

        #endregion

        #region Exposed Events

        /// <summary>
        /// An event that is raised when the sector editor button is tapped.
        /// </summary>
        public event EventHandler OpenSectorEditorRequested;

        /// <summary>
        /// An event that is raised when the add event button is tapped.
        /// </summary>
        public event EventHandler AddEventRequested;

        /// <summary>
        /// An event that is raised when the play/pause button is tapped.
        /// </summary>
        public event EventHandler TogglePlayPauseRequested;

        /// <summary>
        /// An event that is raised when the jump to live button is tapped.
        /// </summary>
        public event EventHandler JumpToLiveRequested;

        #endregion

        #region Exposed Properties

        /// <summary>
        /// Gets or sets a value indicating whether the playback controls allow editing.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return m_isEditable;
            }
            set
            {
                m_isEditable = value;
                RaisePropertyChanged(nameof(IsEditable));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the sector editor button is visible.
        /// </summary>
        public bool HasSectorEditorButton
        {
            get
            {
                return m_hasSectorEditorButton;
            }
            set
            {
                m_hasSectorEditorButton = value;
                RaisePropertyChanged(nameof(HasSectorEditorButton));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the add event button is visible.
        /// </summary>
        public bool HasAddEventButton
        {
            get
            {
                return m_hasAddEventButton;
            }
            set
            {
                m_hasAddEventButton = value;
                RaisePropertyChanged(nameof(HasAddEventButton));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the jog wheel is visible.
        /// </summary>
        public bool HasJogWheel
        {
            get
            {
                return m_hasJogWheel;
            }
            set
            {
                m_hasJogWheel = value;
                RaisePropertyChanged(nameof(HasJogWheel));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the live button is visible.
        /// </summary>
        public bool HasLiveButton
        {
            get
            {
                return m_hasLiveButton;
            }
            set
            {
                m_hasLiveButton = value;
                RaisePropertyChanged(nameof(HasLiveButton));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the jump negative button is visible.
        /// </summary>
        public bool HasJumpNegativeButton
        {
            get
            {
                return m_hasJumpNegativeButton;
            }
            set
            {
                m_hasJumpNegativeButton = value;
                RaisePropertyChanged(nameof(HasJumpNegativeButton));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the jump positive button is visible.
        /// </summary>
        public bool HasJumpPositiveButton
        {
            get
            {
                return m_hasJumpPositiveButton;
            }
            set
            {
                m_hasJumpPositiveButton = value;
                RaisePropertyChanged(nameof(HasJumpPositiveButton));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the recording status view is visible.
        /// </summary>
        public bool HasRecordingStatusView
        {
            get
            {
                return m_hasRecordingStatusView;
            }
            set
            {
                m_hasRecordingStatusView = value;
                RaisePropertyChanged(nameof(HasRecordingStatusView));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the recording status view displays a recording or a pause mode.
        /// </summary>
        public bool IsRecording
        {
            get
            {
                return m_isRecording;
            }
            set
            {
                m_isRecording = value;
                RaisePropertyChanged(nameof(IsRecording));
            }
        }

        /// <summary>
        /// Gets or sets the number of seconds that are skipped backward when the jump negative button is tapped.
        /// </summary>
        public double JumpNegativeSecs
        {
            get
            {
                return m_jumpNegativeSecs;
            }
            set
            {
                m_jumpNegativeSecs = value;
                RaisePropertyChanged(nameof(JumpNegativeSecs));
            }
        }

        /// <summary>
        /// Gets or sets the number of seconds that are skipped forward when the jump positive button is tapped.
        /// </summary>
        public double JumpPositiveSecs
        {
            get
            {
                return m_jumpPositiveSecs;
            }
            set
            {
                m_jumpPositiveSecs = value;
                RaisePropertyChanged(nameof(JumpPositiveSecs));
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the playback controls are fully expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_isExpanded;
            }
            set
            {
                m_isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the toolbar is expanded.
        /// </summary>
        public bool IsToolbarExpanded
        {
            get
            {
                return m_isToolbarExpanded;
            }
            set
            {
                m_isToolbarExpanded = value;
                RaisePropertyChanged(nameof(IsToolbarExpanded));
                // DynamicHeight depends on this flag, so bindings on it must be told to refresh as
                // well.
                RaisePropertyChanged(nameof(DynamicHeight));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the thin timeline is expanded.
        /// </summary>
        public bool IsThinTimelineExpanded
        {
            get
            {
                return m_isThinTimelineExpanded;
            }
            set
            {
                m_isThinTimelineExpanded = value;
                RaisePropertyChanged(nameof(IsThinTimelineExpanded));
                RaisePropertyChanged(nameof(DynamicTimelineHeight));
                RaisePropertyChanged(nameof(DynamicHeight));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a part of the large timeline is expanded.
        /// </summary>
        public bool IsLargeTimelineExpanded1
        {
            get
            {
                return m_isLargeTimelineExpanded1;
            }
            set
            {
                // An unchanged value is ignored, which avoids redundant height notifications. The
                // other setters always notify.
                if (value == m_isLargeTimelineExpanded1)
                {
                    return;
                }

                m_isLargeTimelineExpanded1 = value;
                RaisePropertyChanged(nameof(IsLargeTimelineExpanded));
                RaisePropertyChanged(nameof(DynamicTimelineHeight));
                RaisePropertyChanged(nameof(DynamicHeight));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a part of the large timeline is expanded.
        /// </summary>
        public bool IsLargeTimelineExpanded2
        {
            get
            {
                return m_isLargeTimelineExpanded2;
            }
            set
            {
                if (value == m_isLargeTimelineExpanded2)
                {
                    return;
                }

                m_isLargeTimelineExpanded2 = value;
                RaisePropertyChanged(nameof(IsLargeTimelineExpanded));
                RaisePropertyChanged(nameof(DynamicTimelineHeight));
                RaisePropertyChanged(nameof(DynamicHeight));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the large timeline is expanded.
        /// </summary>
        public bool IsLargeTimelineExpanded
        {
            get
            {
                // All three must be true. The large timeline collapses while jogging-dependent
                // controls are hidden.
                return AreJoggingDependentControlsVisible && IsLargeTimelineExpanded1 && IsLargeTimelineExpanded2;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the timecode is expanded.
        /// </summary>
        public bool IsTimecodeExpanded
        {
            get
            {
                return m_isTimecodeExpanded;
            }
            set
            {
                m_isTimecodeExpanded = value;
                RaisePropertyChanged(nameof(IsTimecodeExpanded));
                RaisePropertyChanged(nameof(DynamicHeight));
            }
        }

        /// <summary>
        /// Gets or sets the sector marker display mode.
        /// </summary>
        public SectorMarkerDisplayMode SectorMarkerDisplayMode
        {
            get
            {
                return m_sectorMarkerDisplayMode;
            }
            set
            {
                m_sectorMarkerDisplayMode = value;
                RaisePropertyChanged(nameof(SectorMarkerDisplayMode));
            }
        }

        /// <summary>
        /// Gets or sets the SectorEditor button display mode.
        /// </summary>
        public SectorEditorButtonDisplayMode SectorEditorButtonDisplayMode
        {
            get
            {
                return m_sectorEditorButtonDisplayMode;
            }
            set
            {
                m_sectorEditorButtonDisplayMode = value;
                RaisePropertyChanged(nameof(SectorEditorButtonDisplayMode));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the timeline playhead is enabled.
        /// </summary>
        public bool IsPlayheadEnabled
        {
            get
            {
                return m_isPlayheadEnabled;
            }
            set
            {
                m_isPlayheadEnabled = value;
                RaisePropertyChanged(nameof(IsPlayheadEnabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the JogWheel is being used.
        /// </summary>
        public bool IsJogging
        {
            get
            {
                return m_isJogging;
            }
            set
            {
                m_isJogging = value;
                RaisePropertyChanged(nameof(IsJogging));
                // Visibility follows jogging only after a delay, so the large timeline height
                // changes after the debounce, not right away.
                UpdateJoggingDependentControlsVisibility();
            }
        }

        /// <summary>
        /// Gets or sets the height of the timecode area in pixels.
        /// </summary>
        /// <remarks>
        /// This is a static property used in the TaggerPage layout.
        /// </remarks>
        public float StaticTimecodeHeight
        {
            get
            {
                return m_staticTimecodeHeight;
            }
            set
            {
                m_staticTimecodeHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the thin timeline in pixels.
        /// </summary>
        /// <remarks>
        /// This is a static property used in the TaggerPage layout.
        /// </remarks>
        public float StaticThinTimelineHeight
        {
            get
            {
                return m_staticThinTimelineHeight;
            }
            set
            {
                m_staticThinTimelineHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the large timeline in pixels.
        /// </summary>
        /// <remarks>
        /// This is a static property used in the TaggerPage layout.
        /// </remarks>
        public float StaticLargeTimelineHeight
        {
            get
            {
                return m_staticLargeTimelineHeight;
            }
            set
            {
                m_staticLargeTimelineHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the toolbar in pixels.
        /// </summary>
        /// <remarks>
        /// This is a static property used in the TaggerPage layout.
        /// </remarks>
        public float StaticToolbarHeight
        {
            get
            {
                return m_staticToolbarHeight;
            }
            set
            {
                m_staticToolbarHeight = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether jogging-dependent controls can be shown.
        /// </summary>
        public bool AreJoggingDependentControlsVisible
        {
            get
            {
                return m_areJoggingDependentControlsVisible;
            }
            private set
            {
                m_areJoggingDependentControlsVisible = value;
                RaisePropertyChanged(nameof(AreJoggingDependentControlsVisible));
                // IsLargeTimelineExpanded, DynamicTimelineHeight and DynamicHeight depend on this
                // value.
                RaisePropertyChanged(nameof(IsLargeTimelineExpanded));
                RaisePropertyChanged(nameof(DynamicTimelineHeight));
                RaisePropertyChanged(nameof(DynamicHeight));
            }
        }

        /// <summary>
        /// Gets the dynamic height of the playback controls in pixels.
        /// </summary>
        /// <remarks>
        /// This is a dynamic property used in the TaggerPage layout.
        /// </remarks>
        public float DynamicHeight
        {
            // Sum of the expanded parts. For example, timecode 20 plus thin timeline 10 plus large
            // timeline 40 plus toolbar 50 gives 120, and the large timeline part drops to 0 while
            // jogging.
            get
            {
                float result = 0;

                if (IsTimecodeExpanded)
                {
                    result += m_staticTimecodeHeight;
                }

                result += DynamicTimelineHeight;

                if (IsToolbarExpanded)
                {
                    result += m_staticToolbarHeight;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the dynamic height of the timeline view in pixels.
        /// </summary>
        /// <remarks>
        /// This is a dynamic property used in the TaggerPage layout.
        /// </remarks>
        public float DynamicTimelineHeight
        {
            get
            {
                float result = 0;

                if (IsLargeTimelineExpanded)
                {
                    result += m_staticLargeTimelineHeight;
                }

                if (IsThinTimelineExpanded)
                {
                    result += m_staticThinTimelineHeight;
                }

                return result;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A method used to raise the OpenSectorEditorRequested event.
        /// </summary>
        public void RaiseOpenSectorEditorRequested()
        {
            if (OpenSectorEditorRequested != null)
            {
                // The event argument is null rather than EventArgs.Empty, so handlers must not
                // dereference it.
                OpenSectorEditorRequested(this, null);
            }
        }
        
        /// <summary>
        /// A method used to raise the AddEventRequested event.
        /// </summary>
        public void RaiseAddEventRequested()
        {
            if (AddEventRequested != null)
            {
                AddEventRequested(this, null);
            }
        }
        
        /// <summary>
        /// A method used to raise the TogglePlayPauseRequested event.
        /// </summary>
        public void RaiseTogglePlayPauseRequested()
        {
            if (TogglePlayPauseRequested != null)
            {
                TogglePlayPauseRequested(this, null);
            }
        }
        
        /// <summary>
        /// A method used to raise the JumpToLiveRequested event.
        /// </summary>
        public void RaiseJumpToLiveRequested()
        {
            if (JumpToLiveRequested != null)
            {
                JumpToLiveRequested(this, null);
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Responds to the jogging mode starting or ending by showing or hiding the SectorEditor button, special events and star ratings.
        /// Since jogging mode can start and end fast, this method prevents the show/hide from occurring for a short period after jogging mode is first toggled.
        /// This prevents the symptom of faltering, where the buttons start to show for a split second before hiding or vice versa.
        /// </summary>
        /// <remarks>
        /// You can test its performance by jogging repeatedly with a single touch. You should never see the button starting to show.
        /// </remarks>
        private void UpdateJoggingDependentControlsVisibility()
        {
            long start = DateTime.Now.Ticks;
            var areControlsVisible = !IsJogging;
            var oldControlVisibility = m_areJoggingDependentControlsVisible;

            // If the state already matches, any pending opposite change is cancelled. This makes a
            // quick stop-start of jogging cause no flicker.
            if (areControlsVisible == m_areJoggingDependentControlsVisible)
            {
                m_controlsVisibilityTimer.Cancel();
                return;
            }

            // This is the first here during this touch. Wait before showing or hiding the SectorEditor button.
            // The delay for hiding is greater so that the user can reposition the finger, such as toggling between 2 and 3 bodies.
            // If the delay before showing is greater, then newly revealed buttons remain disabled during use.
            var delay = areControlsVisible ? 200 : 500;

            m_controlsVisibilityTimer.TimedInvoke(delay, () =>
            {
                // Captured per call. A newer call replaces this action through the dispatcher
                // timer.
                AreJoggingDependentControlsVisible = areControlsVisible;
            });
        }
        #endregion
    }
}
