/*
 * Overlays the name of the current presenter section or sector on a video and, for sectors with a
 * duration, a progress bar with elapsed and total time. It listens to two view models through
 * PropertyChanged: a PresenterItem change runs ViewModelToView, which shows or hides the panels
 * and name labels, and a VideoPosition change runs UpdateEventRange, which positions the bar and
 * writes the time text. Setting either view model only moves the subscription, so nothing is drawn
 * until the next matching property change, and ViewModelToView does nothing until both models are
 * set. The nested ProgressView draws the bar as a coloured child whose width is a fraction of its
 * own width.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.ViewModel.Presenter;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Tagger;
using Renmevik.ViewModel.Media;
using Renmevik.Common;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Overlay showing the current section or sector name and, for sectors with a duration,
    /// playback progress through the sector with elapsed and total time.
    /// </summary>
    public class PresenterItemInfoView : FrameLayout
    {
        public PresenterItemInfoView(Context context)
            : base(context)
        {
            Initialize(context);
        }

        public PresenterItemInfoView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }
		
		public PresenterItemInfoView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// This constructor does not call Initialize, so every view and timer field stays null when
        /// the view is created this way.
        /// </summary>
        protected PresenterItemInfoView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
		
		protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Inflates the layout with no parent and adds it as this frame's child, then looks up the
        /// named parts; the progress bar is placed inside the event range background frame.
        /// </summary>
        private void Initialize(Context context)
        {
       		LayoutInflater layoutInflater = LayoutInflater.From(context);
            // Resource IDs are numeric literals, so they must match the app's generated resource
            // table.
            View view = layoutInflater.Inflate(2131493011, null, false);
            
            this.AddView(view);

            m_sectionView = view.FindViewById<View>(2131296857);
            m_sectionNameLabel = view.FindViewById<TextView>(2131296858);

            m_sectorView = view.FindViewById<View>(2131296859);
            m_eventView = view.FindViewById<View>(2131296854);
            m_eventRangeLabel = view.FindViewById<TextView>(2131296855);
            m_eventRangeBgView = view.FindViewById<FrameLayout>(2131296856);
            m_sectorNameLabel = view.FindViewById<TextView>(2131296862);
            m_stillshotImageView = view.FindViewById<ImageView>(2131296863);

            this.m_progressView = new ProgressView(context);
            // Foreground uses the highlight colour over a half-transparent white track.
            this.m_progressView.SetColors(this.HighlightColor(), UIHelper.ColorFromWhiteAlpha(0.5f, 1));
            this.m_eventRangeBgView.AddView(this.m_progressView);

            // The two timers hide each name label three seconds after it is last shown.
            m_hideSectionNameLabelTimer = new LastActionDispatcherTimer();
            m_hideSectorNameLabelTimer = new LastActionDispatcherTimer();
        }

        /// <summary>
        /// The setter detaches the handler from the old model before attaching to the new one, so a
        /// replaced model no longer triggers UpdateEventRange; it does not refresh the bar itself.
        /// </summary>
        public IVideoPlayerViewModel VideoPlayerViewModel
        {
            private get { return m_videoPlayerViewModel; }
            set
            {
                if (m_videoPlayerViewModel != null)
                    m_videoPlayerViewModel.PropertyChanged -= VideoPlayerViewModel_PropertyChanged;

                m_videoPlayerViewModel = value;

                if (m_videoPlayerViewModel != null)
                    m_videoPlayerViewModel.PropertyChanged += VideoPlayerViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// As with VideoPlayerViewModel, assigning a model does not call ViewModelToView; the
        /// panels update on its next PresenterItem change.
        /// </summary>
        public IPresenterItemInfoViewModel PresenterItemInfoViewModel
        {
            get { return m_presenterItemInfoViewModel; }
            set
            {
                if (m_presenterItemInfoViewModel != null)
                    m_presenterItemInfoViewModel.PropertyChanged -= PresenterItemInfoViewModel_PropertyChanged;

                // Pending hide callbacks are cancelled so they cannot act on labels for the
                // previous view model.
                if (m_hideSectionNameLabelTimer != null)
                    m_hideSectionNameLabelTimer.Cancel();

                if (m_hideSectorNameLabelTimer != null)
                    m_hideSectorNameLabelTimer.Cancel();

                m_presenterItemInfoViewModel = value;

                if (m_presenterItemInfoViewModel != null)
                    m_presenterItemInfoViewModel.PropertyChanged += PresenterItemInfoViewModel_PropertyChanged;
            }
        }

        private void ViewModelToView()
        {
            // Both view models must be set before anything is shown.
            if (m_presenterItemInfoViewModel == null || m_videoPlayerViewModel == null)
                return;

            IPresenterItemSection section = Section;
            IPresenterItemSector sector = Sector;

            if (sector != null)
            {
                // Sector and section panels use Gone when absent, so they take no layout space,
                // while the still image and event view swap with Invisible and keep theirs.
                bool hasDuration = sector.IsDurationNotZero;
                m_sectorView.Visibility = ViewStates.Visible;
                // Sectors with no duration show the still image instead of the progress bar.
                m_stillshotImageView.Visibility = hasDuration ? ViewStates.Invisible : ViewStates.Visible;
                m_eventView.Visibility = hasDuration ? ViewStates.Visible : ViewStates.Invisible;

                m_sectorNameLabel.Text = sector.Name;
            }
            else
            {
                m_sectorView.Visibility = ViewStates.Gone;
                m_sectorNameLabel.Text = string.Empty;
            }

            if (section != null)
            {
                m_sectionView.Visibility = ViewStates.Visible;
                m_sectionNameLabel.Text = section.Name;
            }
            else
            {
                m_sectionView.Visibility = ViewStates.Gone;
                m_sectionNameLabel.Text = string.Empty;
            }

            // Only an expanded view shows the name label briefly; otherwise it is hidden at once.
            if (m_presenterItemInfoViewModel.IsExpanded && sector != null)
            {
                // Restart the timer to hide the label
                m_hideSectorNameLabelTimer.TimedInvoke(3000, HideSectorNameLabel);
                ShowSectorNameLabel();
            }
            else
            {
                // Cancelling drops any hide still pending from an earlier expanded display before
                // the label is hidden now.
                m_hideSectorNameLabelTimer.Cancel();
                HideSectorNameLabel();
            }

            if (m_presenterItemInfoViewModel.IsExpanded && section != null)
            {
                // Restart the timer to hide the label
                m_hideSectionNameLabelTimer.TimedInvoke(3000, HideSectionNameLabel);
                ShowSectionNameLabel();
            }
            else
            {
                m_hideSectionNameLabelTimer.Cancel();
                HideSectionNameLabel();
            }
        }

        /// <summary>
        /// The panel background is tinted only while the label is shown, and returns to transparent
        /// when it hides.
        /// </summary>
        private void ShowSectorNameLabel()
        {
            m_sectorNameLabel.Visibility = ViewStates.Visible;
            m_sectorView.SetBackgroundColor(UIHelper.ColorFromWhiteAlpha(1, 0.5f));
        }

        private void HideSectorNameLabel()
        {
            // Invisible rather than Gone keeps the label's space, so showing and hiding it does
            // not shift the layout.
            m_sectorNameLabel.Visibility = ViewStates.Invisible;
            m_sectorView.SetBackgroundColor(Color.Transparent);
        }

        private void ShowSectionNameLabel()
        {
            m_sectionNameLabel.Visibility = ViewStates.Visible;
            m_sectionView.SetBackgroundColor(UIHelper.ColorFromWhiteAlpha(1, 0.5f));
        }

        private void HideSectionNameLabel()
        {
            m_sectionNameLabel.Visibility = ViewStates.Invisible;
            m_sectionView.SetBackgroundColor(Color.Transparent);
        }

        /// <summary>
        /// PresenterItem is either a sector or a section; the other property yields null.
        /// </summary>
        IPresenterItemSector Sector
        {
            get
            {
                // The as cast gives null when the item is a section, null, or any other type.
                return m_presenterItemInfoViewModel == null ? null : m_presenterItemInfoViewModel.PresenterItem as IPresenterItemSector;
            }
        }

        IPresenterItemSection Section
        {
            get
            {
                return m_presenterItemInfoViewModel == null ? null : m_presenterItemInfoViewModel.PresenterItem as IPresenterItemSection;
            }
        }

        void UpdateEventRange()
        {
            if (m_progressView == null || m_eventRangeLabel == null)
                return;

            IPresenterItemSector sector = Sector;

            // When this condition fails, the bar and label keep whatever values they last showed.
            if (sector != null && sector.IsDurationNotZero && m_videoPlayerViewModel != null)
            {
                // For example, CueIn 1000, CueOut 3000 and position 2500 give progress (2500 -
                // 1000) / 2000 = 0.75.
                long videoPosition = m_videoPlayerViewModel.VideoPosition;

                // Fraction of the sector already played, clamped to 0..1 so positions before CueIn
                // or after CueOut pin the bar to an end.
                double progress = ((double)(videoPosition - sector.CueIn)) / (sector.CueOut - sector.CueIn);
                if (progress < 0)
                    progress = 0;
                else if (progress > 1)
                    progress = 1;
                m_progressView.SetProgress(progress);
                m_progressView.RequestLayout();

                // Update the text
                double eventDuration = TimeConversion.ReferenceTimeToSeconds(sector.CueOut - sector.CueIn);

                string eventDurationLabel;
                // Adding just under one step before formatting pushes most values up a digit:
                // 12.34 s becomes 12.439999 and shows "12.4", 12.36 s shows "12.5", and 75.2 s
                // becomes 76.19999 and shows "76".
                if (eventDuration < 60)
                    eventDurationLabel = String.Format("{0:0.0}", eventDuration + 0.1 - 0.000001);
                else
                    eventDurationLabel = String.Format("{0:0}", eventDuration + 1 - 0.00001);

                // Elapsed time is measured from CueIn, in the same reference time units converted
                // to seconds.
                double videoTime = TimeConversion.ReferenceTimeToSeconds(videoPosition - sector.CueIn);

                // Elapsed time is not clamped, so it can be negative or exceed the total.
                string videoTimeLabel = String.Format("{0:0.00}", videoTime);
                // With 1.5 s played of a 2.0 s sector the text reads "1.50 / 2.0s"; elapsed has
                // two decimals, the total one or none.
                m_eventRangeLabel.Text = String.Format("{0} / {1}s", videoTimeLabel, eventDurationLabel);
            }
        }

        /// <summary>
        /// Only PresenterItem changes refresh the panels; a change to IsExpanded alone does not
        /// rerun ViewModelToView.
        /// </summary>
        void PresenterItemInfoViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "PresenterItem"))
            {
                ViewModelToView();
            }
        }

        /// <summary>
        /// Runs on every VideoPosition change, so the bar and text follow playback.
        /// </summary>
        void VideoPlayerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "VideoPosition"))
            {
                UpdateEventRange();
            }
        }

        /// <summary>
        /// Draws a horizontal bar: its own background is the track and a single child view, sized
        /// in OnLayout, is the filled part.
        /// </summary>
        public class ProgressView : ViewGroup
        {
            public ProgressView(Context context) : base(context)
            {
                Initialize(context);
            }

            void Initialize(Context context)
            {
                this.SetBackgroundColor(Color.Transparent);
                this.m_fgView = new View(context);
                this.AddView(this.m_fgView);
            }

            /// <summary>
            /// Must be called after construction, since the child view has no colour until then.
            /// </summary>
            public void SetColors(Color fgColor, Color bgColor)
            {
                this.SetBackgroundColor(bgColor);
                this.m_fgView.SetBackgroundColor(fgColor);
            }

            /// <summary>
            /// Only stores the value; the new width takes effect in the OnLayout pass that
            /// RequestLayout schedules.
            /// </summary>
            public void SetProgress(double progress)
            {
                this.m_progress = progress;
                this.RequestLayout();
            }

            protected override void OnLayout(bool changed, int l, int t, int r, int b)
            {
                // One-pixel inset on left, top and bottom lets the track colour frame the bar.
                int fgMargin = 1;
                int topMargin = 1;
                int totalWidth = r - l - 2 * fgMargin;
                // Progress is not clamped here; UpdateEventRange clamps it to 0..1 first. For
                // example, a 202 px wide view gives a 200 px track, and progress 0.75 gives a 150
                // px bar from x = 1 to 151.
                int fgWidth = (int)System.Math.Round((double)totalWidth * m_progress);
                // Child layout coordinates are relative to this view, so the bottom edge is the
                // height b - t minus the inset.
                this.m_fgView.Layout(fgMargin, topMargin, fgMargin + fgWidth, b - t - topMargin);
            }

            private View m_fgView;
            private double m_progress;
        }

        private IPresenterItemInfoViewModel m_presenterItemInfoViewModel;
        private IVideoPlayerViewModel m_videoPlayerViewModel;

        /// <summary>
        /// One timer per label, so the section and sector name labels hide independently.
        /// </summary>
        private LastActionDispatcherTimer m_hideSectionNameLabelTimer;
        private LastActionDispatcherTimer m_hideSectorNameLabelTimer;

        private View m_sectionView;
        private TextView m_sectionNameLabel;

        private View m_sectorView;
        private View m_eventView;
        private FrameLayout m_eventRangeBgView;
        /// <summary>
        /// Lives inside m_eventRangeBgView rather than the inflated layout, and is shown only when
        /// m_eventView is visible.
        /// </summary>
        private ProgressView m_progressView;
        private TextView m_eventRangeLabel;

        private TextView m_sectorNameLabel;

        /// <summary>
        /// Shown in place of the progress area for sectors whose duration is zero.
        /// </summary>
        private ImageView m_stillshotImageView;
    }
}
