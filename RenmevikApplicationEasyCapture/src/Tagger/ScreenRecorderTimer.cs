/*
 * A TextView showing the screen recording's elapsed time, visible only while IsInRecording is
 * true. Setting ScreenViewModel moves the PropertyChanged subscription to the new recorder and
 * redraws at once. Afterwards, only RecordingDuration or IsInRecording changes queue a redraw on
 * ExtendedDispatcher.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.ViewModel.Media;

namespace Renmevik.Application.EasyCapture.Tagger
{
    /// <summary>
    /// The screen recording's elapsed time (minutes:seconds), shown while a recording runs.
    /// </summary>
    public class ScreenRecorderTimer : TextView
    {
        IScreenRecorderViewModel m_screenViewModel;

        public ScreenRecorderTimer(Context context) : base(context)
        {
        }

        public ScreenRecorderTimer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>The screen recorder shown; null hides the timer.</summary>
        public IScreenRecorderViewModel ScreenViewModel
        {
            get { return m_screenViewModel; }
            set
            {
                if (m_screenViewModel != null)
                    m_screenViewModel.PropertyChanged -= ScreenViewModel_PropertyChanged;
                m_screenViewModel = value;
                if (m_screenViewModel != null)
                    m_screenViewModel.PropertyChanged += ScreenViewModel_PropertyChanged;
                ViewModelToView();
            }
        }

        private void ScreenViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "RecordingDuration") || BindableObject.IsProperty(sender, e, "IsInRecording"))
                ExtendedDispatcher.Dispatcher.BeginInvoke(ViewModelToView);
        }

        private void ViewModelToView()
        {
            bool recording = m_screenViewModel != null && m_screenViewModel.IsInRecording;
            // Gone, not Invisible, so the timer takes no space when no recording runs or no
            // recorder is set.
            Visibility = recording ? ViewStates.Visible : ViewStates.Gone;
            if (recording)
            {
                // RecordingDuration is a reference time, converted to seconds through
                // TimeConversion before building the TimeSpan.
                var elapsed = TimeSpan.FromSeconds(TimeConversion.ReferenceTimeToSeconds(m_screenViewModel.RecordingDuration));
                // Minutes are total minutes and do not wrap at the hour: 3725 seconds gives
                // TotalMinutes 62.08, truncated to 62, and Seconds 5, shown as "62:05".
                Text = string.Format("{0:00}:{1:00}", (int)elapsed.TotalMinutes, elapsed.Seconds);
            }
        }
    }
}
