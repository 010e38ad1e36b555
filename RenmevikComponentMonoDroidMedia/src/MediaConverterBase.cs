/*
 * Shared base for Android media converters, holding state, progress and error and turning their
 * changes into StateChanged and ProgressChanged events. Subclasses implement Start,
 * CancelAndCleanUp and CleanUp, and Cancel, Reset and disposal all route through those two hooks.
 * State changes notify on the calling thread through SetState or on the dispatcher through
 * SetStateAsync, and progress notifications are throttled to steps of about one percent.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia
{
    public abstract class MediaConverterBase : DisposableObject, IMediaConverter
    {
        protected IConversionDocument m_conversionDocument;
        /// <summary>
        /// Fallback document for state notifications, used only when m_conversionDocument is null.
        /// </summary>
        protected IConversionDocument m_conversionDocumentForNotification;

        protected abstract void CancelAndCleanUp(MediaConverterState newState, Exception error);
        protected abstract void CleanUp();

        public MediaConverterBase()
        {
            m_state = MediaConverterState.Ready;
        }

        protected override void DisposeDerived()
        {
            Logger.LogInfo(">>>>>>>>>>>>>>>>>>>>>>>>>>> MediaConverterBase.DisposeDerived");
            // A running conversion is cancelled instead, and CleanUp is not called on that path.
            if (m_state == MediaConverterState.Converting)
            {
                Logger.LogInfo(string.Format("  MediaConverterBase.DisposeDerived: still converting, before Cancel"));
                this.CancelAndCleanUp(MediaConverterState.Cancelled, null);
                Logger.LogInfo(string.Format("  MediaConverterBase.DisposeDerived: still converting, after Cancel"));
                return;
            }

            Logger.LogInfo("  MediaConverterBase.DisposeDerived: before Cleanup");
            CleanUp();
            Logger.LogInfo("  MediaConverterBase.DisposeDerived: after Cleanup");
        }

        public abstract void Start(IConversionDocument conversionDocument);

        public event MediaConverterStateChangedHandler StateChanged;
        public event MediaConverterProgressChangedHandler ProgressChanged;

        protected MediaConverterState m_state;
        protected Progress m_progress;


        public virtual void Cancel()
        {
            CancelAndCleanUp(MediaConverterState.Cancelled, null);
        }
        public virtual void Reset()
        {
            if (this.State == MediaConverterState.Converting)
                throw new MediaComponentException("MediaConverterBase.Reset() cannot be called while Converting, please Cancel() first and wait for the Cancelled state being notified");

            // Current is zeroed before UpdateProgress(0) because UpdateProgress drops any value
            // below Current, so the zero passes instead of being ignored.
            CancelAndCleanUp(MediaConverterState.Ready, null);
            m_progress.Current = 0;
            UpdateProgress(0);
        }

        public MediaConverterState State
        {
            get { return m_state; }
            protected set
            {
                // Setting the current value again raises no event.
                if (m_state == value)
                {
                    return;
                }
                var oldState = m_state;
                m_state = value;

                if (StateChanged != null)
                {
                    // Handlers run synchronously on whichever thread set the state.
                    StateChanged(this, m_conversionDocument ?? m_conversionDocumentForNotification, oldState, m_state);
                }
            }
        }
        public Progress Progress
        {
            get { return m_progress; }
        }

        public Exception Error
        {
            get;
            private set;
        }

        protected void SetState(MediaConverterState newState, Exception error)
        {
            // Error is assigned first so that StateChanged handlers already see the error for the
            // new state.
            Error = error;
            State = newState;
        }
        protected void SetStateAsync(MediaConverterState newState, Exception error)
        {
            // The change and its event happen later on the dispatcher thread, so State still shows
            // the old value when this method returns.
            ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
            {
                SetState(newState, error);
            });
        }
  
        protected double m_lastNotifiedProgressRatio;
        protected void UpdateProgress(double convertedBytes)
        {
            if (convertedBytes < m_progress.Current)
            {
                //the transcoder may return a value smaller than the previous value
                return;
            }
            m_progress.Current = convertedBytes;

            double ratio = m_progress.Ratio;
            // Example: after a notification at 0.20, a ratio of 0.205 is skipped and 0.215
            // notifies.
            var shouldNotify = ratio == 0 || ratio == 1
                || System.Math.Abs(ratio - m_lastNotifiedProgressRatio) >= 0.01; //makes sure we notify at the beginning and at the end

            if (shouldNotify && ProgressChanged != null)
            {
                Logger.Log(string.Format("MediaConverter.UpdateProgress={0}/{1}", m_progress.Current, m_progress.Total));
                Logger.Log("MediaConverter.UpdateProgress before notification");
                // Handlers run inline on the dispatcher thread, and a call from any other thread
                // is posted there.
                if (ExtendedDispatcher.Dispatcher.CheckAccess())
                {
                    ProgressChanged(this);
                }
                else
                {
                    ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
                    {
                        // Checked again because handlers may be removed before the posted call
                        // runs.
                        if (this != null && ProgressChanged != null)
                        {
                            ProgressChanged(this);
                        }
                    });
                }
                // Updated only when a handler exists, so with no subscribers the throttle baseline
                // stays where it was.
                m_lastNotifiedProgressRatio = ratio;
                Logger.Log("MediaConverter.UpdateProgress after notification");
            }
        }
    }
}
