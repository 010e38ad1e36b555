namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using System;
    using Java.Util.Concurrent;
    using Renmevik.Component.Media;

    /// <summary>
    /// A converter that runs its document through the shared AndroidMediaTranscoder: PrepareStart
    /// takes the document and listens to the transcoder, the subclass submits the job
    /// (mFutureConversionTask), and the job's outcome sets the state (Completed, Cancelled, or
    /// Error with the failure). Progress runs from 0 to 1. The transcoder's events are shared by
    /// every converter listening at the time a job is submitted, so one converter at a time is
    /// expected to convert.
    /// </summary>
    public abstract class ConverterBase : MediaConverterBase
    {
        protected AndroidMediaTranscoder mAndroidMediaTranscoder;
        protected IFuture mFutureConversionTask;
        private bool m_isListening;

        protected ConverterBase()
        {
            mAndroidMediaTranscoder = AndroidMediaTranscoder.GetInstance();
        }

        /// <summary>
        /// Checks the converter is free and the document complete, keeps the document, resets the
        /// progress and starts listening to the transcoder; the state becomes Converting.
        /// </summary>
        protected void PrepareStart(IConversionDocument conversionDocument)
        {
            if (conversionDocument == null)
            {
                throw new MediaComponentException("ConverterBase.Start: conversionDocument == null");
            }
            if (State != MediaConverterState.Ready)
            {
                throw new MediaComponentException("ConverterBase.Start: must be in Ready state");
            }
            if (conversionDocument.InputPath == null || conversionDocument.OutputPath == null)
            {
                throw new MediaComponentException("ConverterBase.Start: the input and output paths are required");
            }

            m_conversionDocument = conversionDocument;
            m_conversionDocumentForNotification = conversionDocument;
            m_progress.Current = 0;
            m_progress.Total = 1;
            m_lastNotifiedProgressRatio = 0;

            Listen(true);
            SetState(MediaConverterState.Converting, null);
        }

        protected virtual void AndroidMediaTranscoder_transcodeCompleted(object sender)
        {
            Listen(false);
            mFutureConversionTask = null;
            UpdateProgress(m_progress.Total);
            SetStateAsync(MediaConverterState.Completed, null);
        }

        private void AndroidMediaTranscoder_transcodeProgress(object sender, double progress)
        {
            UpdateProgress(progress * m_progress.Total);
        }

        private void AndroidMediaTranscoder_transcodeCancelled(object sender)
        {
            Listen(false);
            mFutureConversionTask = null;
            SetStateAsync(MediaConverterState.Cancelled, null);
        }

        private void AndroidMediaTranscoder_transcodeFailed(object sender, Exception e)
        {
            Listen(false);
            mFutureConversionTask = null;
            SetStateAsync(MediaConverterState.Error, new MediaComponentException("Error while converting the media", e));
        }

        /// <summary>
        /// Cancels the submitted job (a job still queued never runs), stops listening and sets the
        /// new state at once.
        /// </summary>
        protected override void CancelAndCleanUp(MediaConverterState newState, Exception error)
        {
            if (mFutureConversionTask != null)
            {
                mAndroidMediaTranscoder.Cancel(mFutureConversionTask);
            }
            CleanUp();
            SetState(newState, error);
        }

        protected override void CleanUp()
        {
            Listen(false);
            mFutureConversionTask = null;
            m_conversionDocument = null;
        }

        private void Listen(bool listen)
        {
            if (listen == m_isListening)
            {
                return;
            }
            m_isListening = listen;
            if (listen)
            {
                mAndroidMediaTranscoder.transcodeProgress += AndroidMediaTranscoder_transcodeProgress;
                mAndroidMediaTranscoder.transcodeCompleted += AndroidMediaTranscoder_transcodeCompleted;
                mAndroidMediaTranscoder.transcodeCancelled += AndroidMediaTranscoder_transcodeCancelled;
                mAndroidMediaTranscoder.transcodeFailed += AndroidMediaTranscoder_transcodeFailed;
            }
            else
            {
                mAndroidMediaTranscoder.transcodeProgress -= AndroidMediaTranscoder_transcodeProgress;
                mAndroidMediaTranscoder.transcodeCompleted -= AndroidMediaTranscoder_transcodeCompleted;
                mAndroidMediaTranscoder.transcodeCancelled -= AndroidMediaTranscoder_transcodeCancelled;
                mAndroidMediaTranscoder.transcodeFailed -= AndroidMediaTranscoder_transcodeFailed;
            }
        }
    }
}
