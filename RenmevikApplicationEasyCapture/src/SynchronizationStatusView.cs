/*
 * Shows the synchronization state of a SynchronizationScheduler as one line of text, plus a busy
 * bar while a run is in progress. The scheduler property moves the PropertyChanged subscription to
 * the new scheduler and refreshes at once. Every later scheduler change queues UpdateStatus on
 * ExtendedDispatcher, and UpdateStatus picks one text by priority. Disposing clears the property,
 * which drops the subscription.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.Library.Synchronization;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The state of the synchronization with the cloud: running (with a busy mark), changes
    /// waiting, up to date, or not possible now (signed out, no subscription, no network).
    /// </summary>
    public class SynchronizationStatusView : LinearLayout
    {
        /// <summary>
        /// The only state; all shown content is rebuilt from it by UpdateStatus.
        /// </summary>
        SynchronizationScheduler m_synchronizationScheduler;
        ProgressBar m_progressBar;
        TextView m_statusText;

        public SynchronizationStatusView(Context context)
            : base(context)
        {
            Initialize(context);
        }

        public SynchronizationStatusView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        public SynchronizationStatusView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        protected SynchronizationStatusView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        void Initialize(Context context)
        {
            Orientation = Orientation.Horizontal;
            LayoutInflater.From(context).Inflate(Resource.Layout.synchronization_status_view, this, true);

            m_progressBar = FindViewById<ProgressBar>(Resource.Id.synchstatus_progress);
            m_statusText = FindViewById<TextView>(Resource.Id.synchstatus_text);
        }

        /// <summary>
        /// Gets or sets the scheduler whose state is shown (null shows nothing).
        /// </summary>
        public SynchronizationScheduler SynchronizationScheduler
        {
            get
            {
                return m_synchronizationScheduler;
            }
            set
            {
                if (m_synchronizationScheduler != null)
                {
                    m_synchronizationScheduler.PropertyChanged -= SynchronizationScheduler_PropertyChanged;
                }

                m_synchronizationScheduler = value;

                if (m_synchronizationScheduler != null)
                {
                    m_synchronizationScheduler.PropertyChanged += SynchronizationScheduler_PropertyChanged;
                }

                UpdateStatus();
            }
        }

        void SynchronizationScheduler_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ExtendedDispatcher.Dispatcher.BeginInvoke(() => UpdateStatus());
        }

        void UpdateStatus()
        {
            var scheduler = m_synchronizationScheduler;
            // A null scheduler counts as not synchronizing, so the bar is hidden.
            bool isSynchronizing = scheduler != null && scheduler.IsSynchronizing;
            m_progressBar.Visibility = isSynchronizing ? ViewStates.Visible : ViewStates.Gone;

            // The first matching case wins. With IsSynchronizing and IsOutdated both true, the
            // synchronizing text shows; with CanSynchronize false and IsOutdated true, the
            // unavailable text shows.
            if (scheduler == null)
            {
                m_statusText.Text = string.Empty;
            }
            else if (isSynchronizing)
            {
                m_statusText.Text = Context.GetString(Resource.String.synchronization_status_synchronizing);
            }
            else if (!scheduler.CanSynchronize)
            {
                m_statusText.Text = Context.GetString(Resource.String.synchronization_status_unavailable);
            }
            else if (scheduler.IsOutdated)
            {
                m_statusText.Text = Context.GetString(Resource.String.synchronization_status_outdated);
            }
            else
            {
                m_statusText.Text = Context.GetString(Resource.String.synchronization_status_uptodate);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Going through the setter unsubscribes from the scheduler, so it no longer holds
                // this view's handler; this runs only for an explicit Dispose.
                SynchronizationScheduler = null;
            }

            base.Dispose(disposing);
        }
    }
}
