/*
 * Shows and edits the alignment of the two video tracks in a composition. Setting
 * VideoCompositionViewModel moves the PropertyChanged subscriptions, on the composition and on its
 * player, from the old composition to the new one. ViewModelToView then derives each row's
 * visibility, time label and button state from the tracks, the player's ComposerPosition and the
 * lock and export flags. Both rows' earlier and later buttons share one pair of handlers:
 * MoveTrack finds the track by looking up the sender in the button arrays and shifts that track's
 * start by one frame. The owner turns the click handlers on and off through
 * RegisterUIEventHandlers.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The split screen of two matches: one row per video track (the position of the split
    /// screen's player in its own media, and buttons that move it one frame earlier or later
    /// against the other), the lock of the tracks' alignment and the export's progress.
    /// </summary>
    public class SplitscreenView : LinearLayout
    {
        /// <summary>
        /// Fixes the number of rows; index 0 is bound to the layout's Track1 views and index 1 to
        /// its Track2 views.
        /// </summary>
        const int TrackCount = 2;

        IVideoCompositionViewModel m_videoCompositionViewModel;
        /// <summary>
        /// The four arrays are indexed alike, so the same index always means the same track across
        /// rows, labels and buttons.
        /// </summary>
        readonly View[] m_trackRows = new View[TrackCount];
        readonly TextView[] m_trackLabels = new TextView[TrackCount];
        readonly ImageButton[] m_earlierButtons = new ImageButton[TrackCount];
        readonly ImageButton[] m_laterButtons = new ImageButton[TrackCount];
        CheckBox m_lockCheck;
        ProgressBar m_exportProgress;

        public SplitscreenView(Context context)
            : base(context)
        {
            Initialize(context);
        }

        public SplitscreenView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        public SplitscreenView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        protected SplitscreenView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        void Initialize(Context context)
        {
            Orientation = Orientation.Vertical;
            // The layout is inflated into this view itself, and the lookups below rely on that;
            // every array slot must be filled here because ViewModelToView uses them without null
            // checks.
            LayoutInflater.From(context).Inflate(Resource.Layout.splitscreen_view, this, true);

            m_trackRows[0] = FindViewById<View>(Resource.Id.splitscreenTrack1);
            m_trackRows[1] = FindViewById<View>(Resource.Id.splitscreenTrack2);
            m_trackLabels[0] = FindViewById<TextView>(Resource.Id.splitscreenTrack1Label);
            m_trackLabels[1] = FindViewById<TextView>(Resource.Id.splitscreenTrack2Label);
            m_earlierButtons[0] = FindViewById<ImageButton>(Resource.Id.splitscreenTrack1Earlier);
            m_earlierButtons[1] = FindViewById<ImageButton>(Resource.Id.splitscreenTrack2Earlier);
            m_laterButtons[0] = FindViewById<ImageButton>(Resource.Id.splitscreenTrack1Later);
            m_laterButtons[1] = FindViewById<ImageButton>(Resource.Id.splitscreenTrack2Later);
            m_lockCheck = FindViewById<CheckBox>(Resource.Id.splitscreenLockCheck);
            m_exportProgress = FindViewById<ProgressBar>(Resource.Id.splitscreenExportProgress);
        }

        /// <summary>
        /// Gets or sets the composition of the two matches.
        /// </summary>
        public IVideoCompositionViewModel VideoCompositionViewModel
        {
            get
            {
                return m_videoCompositionViewModel;
            }
            set
            {
                if (m_videoCompositionViewModel != null)
                {
                    // The old player is unsubscribed as well, so a replaced composition can no
                    // longer trigger refreshes of this view.
                    m_videoCompositionViewModel.PropertyChanged -= VideoCompositionViewModel_PropertyChanged;
                    m_videoCompositionViewModel.VideoPlayerViewModel.PropertyChanged -= VideoPlayerViewModel_PropertyChanged;
                }

                m_videoCompositionViewModel = value;

                if (m_videoCompositionViewModel != null)
                {
                    m_videoCompositionViewModel.PropertyChanged += VideoCompositionViewModel_PropertyChanged;
                    m_videoCompositionViewModel.VideoPlayerViewModel.PropertyChanged += VideoPlayerViewModel_PropertyChanged;
                }

                // Also runs for null, which hides both rows, unchecks the lock and hides the
                // progress bar.
                ViewModelToView();
            }
        }

        /// <summary>
        /// Registers (or unregisters) the UI event handlers; calls must alternate.
        /// </summary>
        public void RegisterUIEventHandlers(bool register)
        {
            // Each call with true adds one handler per button, so two such calls in a row would
            // move a track two frames per click.
            for (int i = 0; i < TrackCount; i++)
            {
                if (register)
                {
                    m_earlierButtons[i].Click += EarlierButton_Click;
                    m_laterButtons[i].Click += LaterButton_Click;
                }
                else
                {
                    m_earlierButtons[i].Click -= EarlierButton_Click;
                    m_laterButtons[i].Click -= LaterButton_Click;
                }
            }

            if (register)
            {
                m_lockCheck.CheckedChange += LockCheck_CheckedChange;
            }
            else
            {
                m_lockCheck.CheckedChange -= LockCheck_CheckedChange;
            }
        }

        void ViewModelToView()
        {
            var tracks = m_videoCompositionViewModel == null ? null : m_videoCompositionViewModel.VideoTrackViewModels;
            for (int i = 0; i < TrackCount; i++)
            {
                // With fewer than two tracks, or none, the missing rows are hidden (Gone) and
                // their buttons disabled.
                IVideoTrackViewModel track = tracks != null && i < tracks.Length ? tracks[i] : null;
                m_trackRows[i].Visibility = track != null ? ViewStates.Visible : ViewStates.Gone;
                // The player's position is made relative to the track's start.
                long position = track == null ? 0 : m_videoCompositionViewModel.VideoPlayerViewModel.ComposerPosition - track.Start;
                // The relative position is clamped to the track's length. For example,
                // ComposerPosition 500 with Start 200 and End 400 gives 300, clamped to 200; a
                // position of 100 gives -100, shown as 0.
                m_trackLabels[i].Text = track == null ? string.Empty : System.Math.Max(0, System.Math.Min(position, track.End - track.Start)).FormatReferenceTime(2);
                // Moving is disabled while the alignment is locked or an export runs, matching the
                // guard in MoveTrack.
                bool canMove = track != null && !m_videoCompositionViewModel.IsLocked && !m_videoCompositionViewModel.IsExporting;
                m_earlierButtons[i].Enabled = canMove;
                m_laterButtons[i].Enabled = canMove;
            }

            m_lockCheck.Checked = m_videoCompositionViewModel != null && m_videoCompositionViewModel.IsLocked;

            bool isExporting = m_videoCompositionViewModel != null && m_videoCompositionViewModel.IsExporting;
            m_exportProgress.Visibility = isExporting ? ViewStates.Visible : ViewStates.Gone;
            // ExportProgress is scaled by 100 and truncated, so 0.427 becomes 42; when not
            // exporting the bar is reset to 0.
            m_exportProgress.Progress = isExporting ? (int)(m_videoCompositionViewModel.ExportProgress * 100.0) : 0;
        }

        void VideoCompositionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ExtendedDispatcher.Dispatcher.BeginInvoke(() => ViewModelToView());
        }

        void VideoPlayerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only position changes of the player matter here; any change of the composition
            // itself redraws.
            if (BindableObject.IsProperty(sender, e, "ComposerPosition"))
            {
                ExtendedDispatcher.Dispatcher.BeginInvoke(() => ViewModelToView());
            }
        }

        void MoveTrack(object sender, int deltaFrames)
        {
            if (m_videoCompositionViewModel == null || m_videoCompositionViewModel.IsLocked)
            {
                return;
            }

            // The sender is looked up first among the earlier buttons and then among the later
            // ones; a sender in neither array gives -1 and nothing moves.
            int trackIndex = Array.IndexOf(m_earlierButtons, sender);
            if (trackIndex < 0)
            {
                trackIndex = Array.IndexOf(m_laterButtons, sender);
            }

            var tracks = m_videoCompositionViewModel.VideoTrackViewModels;
            // The index is checked against the actual track array, so a composition with one track
            // ignores clicks on the second row.
            if (trackIndex >= 0 && tracks != null && trackIndex < tracks.Length)
            {
                // deltaFrames is -1 for earlier and +1 for later; the view is redrawn at once
                // rather than waiting for a change event.
                m_videoCompositionViewModel.ModifyTrackStart(trackIndex, deltaFrames);
                ViewModelToView();
            }
        }

        void EarlierButton_Click(object sender, EventArgs e)
        {
            MoveTrack(sender, -1);
        }

        void LaterButton_Click(object sender, EventArgs e)
        {
            MoveTrack(sender, 1);
        }

        void LockCheck_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The comparison stops the echo when ViewModelToView sets Checked itself: that raises
            // CheckedChange with the value already in the model, so nothing is written back.
            if (m_videoCompositionViewModel != null && m_videoCompositionViewModel.IsLocked != e.IsChecked)
            {
                m_videoCompositionViewModel.IsLocked = e.IsChecked;
                ViewModelToView();
            }
        }
    }
}
