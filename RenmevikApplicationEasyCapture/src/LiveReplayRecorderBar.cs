/*
 * Shows a recording bar with a stop button, a recording indicator and a duration label, driven by
 * a live replay view model. The LiveReplayViewModel setter subscribes both to the model and to the
 * LiveDocumentViewModel it holds at that moment. State changes refresh the icons and the label,
 * while Duration changes refresh the label and blink the indicator. The stop button, wired by
 * RegisterUIEventHandlers, stops the session only while the model is in the Session state.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.ViewModel.Tagger;
using System;
using System.ComponentModel;
using System.Timers;
using Timer = System.Timers.Timer;
using View = Android.Views.View;

namespace Renmevik.Application.EasyCapture
{
    public class LiveReplayRecorderBar : LinearLayout
    {
        private ImageButton m_stopSessionButton;
        private ImageView m_recordingIndicator;
        private TextView m_recordingDurationLabel;

        private System.Windows.Threading.DispatcherTimer m_timer;

        private Drawable m_recordDrawable;

        private ILiveReplayViewModel m_liveReplayViewModel;

        /// <summary>
        /// Blink state of the recording indicator and the time it last switched, read and updated
        /// by UpdateRecordingIndicator.
        /// </summary>
        bool m_isIndicatorVisible = false;
        DateTime m_lastToggleIndicatorTime = DateTime.UtcNow;

        public LiveReplayRecorderBar(Context context)
            : base(context)
        {
            Initialize(context);
        }

        public LiveReplayRecorderBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        /// <summary>
        /// The layout is inflated with this bar as root, so its widgets become children here and
        /// are found with this view's FindViewById.
        /// </summary>
        protected void Initialize(Context context)
        {
            using (var inflator = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService))
            {
                View view = inflator.Inflate(Resource.Layout.livereplayrecordingview, this);

                if (view != null)
                {
                    m_stopSessionButton = FindViewById<ImageButton>(Resource.Id.btnStop);
                    m_recordingIndicator = FindViewById<ImageView>(Resource.Id.imgRecordingIndicator);
                    m_recordingDurationLabel = FindViewById<TextView>(Resource.Id.lblDuration);
                }
            }

            m_recordDrawable = UIHelper.GetDrawable(Context, Resource.Drawable.liveReplayRecordBar);
        }

        public ILiveReplayViewModel LiveReplayViewModel
        {
            get { return m_liveReplayViewModel; }
            set
            {
                // We first unhook from property changes.
                if (m_liveReplayViewModel != null)
                {
                    m_liveReplayViewModel.PropertyChanged -= LiveReplayViewModel_PropertyChanged;
                    // The document subscription is tied to the LiveDocumentViewModel present when
                    // the model is assigned; a later replacement of that property is not followed
                    // here.
                    if (m_liveReplayViewModel.LiveDocumentViewModel != null)
                    {
                        m_liveReplayViewModel.LiveDocumentViewModel.PropertyChanged -= LiveDocumentViewModel_PropertyChanged;
                    }
                }

                // No matter what view model we have (or don't), we update the view appropriately.
                m_liveReplayViewModel = value;

                // We then hook up again.
                if (m_liveReplayViewModel != null)
                {
                    m_liveReplayViewModel.PropertyChanged += LiveReplayViewModel_PropertyChanged;
                    if (m_liveReplayViewModel.LiveDocumentViewModel != null)
                    {
                        m_liveReplayViewModel.LiveDocumentViewModel.PropertyChanged += LiveDocumentViewModel_PropertyChanged;
                    }
                }
                
                // Runs even for null, where ViewModelToView returns at once and the bar keeps its
                // last content.
                ViewModelToView();
            }
        }

        /// <summary>
        /// Calls with true and false must be paired, since registering twice subscribes the handler
        /// twice.
        /// </summary>
        public void RegisterUIEventHandlers(bool register)
        {
            if (register)
            {
                m_stopSessionButton.Click += StopSessionButton_Click;
            }
            else
            {
                m_stopSessionButton.Click -= StopSessionButton_Click;
            }
        }

        private void StopSessionButton_Click(object sender, EventArgs e)
        {
            if (m_liveReplayViewModel == null)
                return;

            if (m_liveReplayViewModel.State == LiveReplayState.Session)
            {
                m_liveReplayViewModel.StopSession();
            }
        }

        private void ViewModelToView()
        {
            if (m_liveReplayViewModel == null)
                return;

            UpdateRecordingState();
            UpdateRecordingDurationLabel();
        }

        /// <summary>
        /// Returns early unless the model, its LiveDocumentViewModel and its Configuration are all
        /// non-null. RecordSession then picks the record or live variants of the stop icon and the
        /// indicator image.
        /// </summary>
        private void UpdateRecordingState()
        {
            if (m_liveReplayViewModel == null)
                return;

            if (m_liveReplayViewModel.LiveDocumentViewModel == null)
                return;

            if (m_liveReplayViewModel.LiveDocumentViewModel.Configuration == null)
                return;


            var configuration = m_liveReplayViewModel.LiveDocumentViewModel.Configuration;
            var isRecordingEnabled = configuration.RecordSession;

            // Recording state
            m_stopSessionButton.SetImageDrawable(UIHelper.GetDrawable(Context, isRecordingEnabled ? Resource.Drawable.liveReplayStop : Resource.Drawable.liveReplayStopLive));
            m_recordingIndicator.SetImageDrawable(UIHelper.GetDrawable(Context, isRecordingEnabled ? Resource.Drawable.liveReplayRecord : Resource.Drawable.liveReplayLive));
        }

        /// <summary>
        /// Leaves the label unchanged when the label, the model or the document view model is
        /// missing; otherwise it shows the document's Duration formatted by DataFormatter.
        /// </summary>
        private void UpdateRecordingDurationLabel()
        {
            int totalTicks = 0;

            if (m_recordingDurationLabel == null)
                return;

            if (m_liveReplayViewModel == null)
                return;

            if (m_liveReplayViewModel.LiveDocumentViewModel == null)
                return;

            string time = DataFormatter.FormatReferenceTime(m_liveReplayViewModel.LiveDocumentViewModel.Duration, totalTicks, false);
            string durationText = string.Format("{0}", time);

            m_recordingDurationLabel.Text = durationText;
        }

        /// <summary>
        /// Blinks with different on and off times: the indicator hides after more than 0.8 seconds
        /// visible and shows after more than 0.6 seconds hidden. It runs only on Duration changes,
        /// so each switch happens at the first change past the limit. For example, if it is shown
        /// at 0, a change at 0.9 hides it and a change at 1.6 shows it again.
        /// </summary>
        private void UpdateRecordingIndicator()
        {
            var now = DateTime.UtcNow;

            if (m_isIndicatorVisible)
            {
                if((now - m_lastToggleIndicatorTime).TotalSeconds > 0.8)
                {
                    m_recordingIndicator.Visibility = ViewStates.Invisible;
                    m_isIndicatorVisible = false;
                    m_lastToggleIndicatorTime = now;
                }
            }
            // After hiding in the block above, the timestamp was just reset, so this check fails
            // and the indicator cannot reappear in the same call.
            if (!m_isIndicatorVisible)
            {
                if ((now - m_lastToggleIndicatorTime).TotalSeconds > 0.6)
                {
                    m_recordingIndicator.Visibility = ViewStates.Visible;
                    m_isIndicatorVisible = true;
                    m_lastToggleIndicatorTime = now;
                }
            }
        }

        /// <summary>
        /// Only State changes are handled here; Duration changes arrive through
        /// LiveDocumentViewModel_PropertyChanged.
        /// </summary>
        private void LiveReplayViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_liveReplayViewModel == null)
                return;

            if (BindableObject.IsProperty(sender, e, "State"))
            {
                UpdateRecordingState();
                UpdateRecordingDurationLabel();
            }
        }

        private void LiveDocumentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "Duration"))
            {
                UpdateRecordingDurationLabel();
                UpdateRecordingIndicator();
            }
        }

        /// <summary>
        /// The base class is disposed first. Then the timer is stopped, and the indicator and label
        /// wrappers are disposed and cleared, so the null check in UpdateRecordingDurationLabel
        /// sees the label as gone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // We stop an existing timer
            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer = null;
            }
            
            if (m_recordingIndicator != null)
            {
                m_recordingIndicator.Dispose();
                m_recordingIndicator = null;
            }
            
            if (m_recordingDurationLabel != null)
            {
                m_recordingDurationLabel.Dispose();
                m_recordingDurationLabel = null;
            }

        }

        ~LiveReplayRecorderBar()
        {
        }
    }
}
