/*
 * Wraps a MultiVideoImporter background job that imports a list of video URLs, and turns its
 * progress, state changes, completion and failure into status calls and public events. The
 * constructor builds the importer and a PublishingJobViewModel around it, then subscribes to both.
 * DisposeDerived removes those handlers. Worker callbacks go through ExtendedDispatcher.Dispatcher
 * before they update status or raise events. Derived classes draw the status through the three
 * abstract methods, and Destination has to be set before the job is alive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Publishing;
using Renmevik.Library.Synchronization;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Presenter.Resources;
using Renmevik.ViewModel.Publisher;

namespace Renmevik.Application.EasyCaptureBase
{
	/// <summary>
	/// Payload of the Progress event. CurrentContractorNbr is one-based, taken as the importer's
	/// CurrentContractor plus one.
	/// </summary>
	public struct MultiVideoImporterProgress
	{
		public int CurrentContractorNbr { get; set; }
		public int ContractorNbrs { get; set; }
		public float Progress { get; set; }
	}
	
	public abstract class MultiVideoImporterViewModelBase : DisposableViewModelBase
	{
		public MultiVideoImporterViewModelBase(string[] urls, IPresenterContext presenterContext, IVideoComponentFactory videoComponentFactory)
		{
			m_assetUrls = new List<string>(urls);
			m_videoComponentFactory = videoComponentFactory;
			m_videoImporter = new MultiVideoImporter(presenterContext, m_videoComponentFactory);
			// -1 serves as the "no destination" value: the Destination getter returns it after
			// disposal, and HandleCompletedImport skips the synchronization call while Destination
			// equals it.
			m_videoImporter.DestinationCollection = -1;
			m_videoImporter.Assets = m_assetUrls.ToArray();
			m_videoImporter.BackgroundWorkCompleted += OnImportCompleted;

			m_videoImporter.BackgroundWorkFailed += OnImportFailed;
			m_videoImporter.BackgroundWorkModified += OnImportStateChanged;
			m_videoImporterViewModel = new PublishingJobViewModel();
			m_videoImporterViewModel.PublishingJob = m_videoImporter;
			m_videoImporterViewModel.PropertyChanged += OnVideoImporterViewModelPropertyChanged;
		} 
		
		/// <summary>
		/// The setter silently does nothing after disposal and throws InvalidOperationException
		/// while the importer IsAlive, so any change must come before the job starts running.
		/// </summary>
		public long Destination
		{
		    get
		    {
		        if (m_videoImporter == null)
				    return -1L;
					
				return m_videoImporter.DestinationCollection;
			}
		    set
		    {
                if (m_videoImporter == null)
		            return;

                if (m_videoImporter.IsAlive)
                    throw new InvalidOperationException();

                m_videoImporter.DestinationCollection = value;
		    }
		}
		
		/// <summary>
		/// Falls back to Created once disposal has cleared the view model.
		/// </summary>
		public BackgroundWorkerState State
		{
		    get
		    {
		        if (m_videoImporterViewModel == null)
		            return BackgroundWorkerState.Created;
		        return m_videoImporterViewModel.State;
		    }
		} 
		
		/// <summary>
		/// Starting is done through Resume on the job view model. Nothing happens when CanResume is
		/// false.
		/// </summary>
		public void StartImport()
        {
			if (m_videoImporterViewModel.CanResume)
        		m_videoImporterViewModel.Resume();        	
        } 
 

        /// <summary>
        /// Cancels the importer itself. The Cancelled event is raised later, from
        /// OnImportStateChanged, when the State change arrives.
        /// </summary>
        public void CancelImport()
        {
			if ((m_videoImporterViewModel != null) && m_videoImporterViewModel.CanCancel)
				m_videoImporter.Cancel();
 	    }

		public event EventHandler Success;
		public event EventHandler Failed;
		public event EventHandler Cancelled;
		public event EventHandler<MultiVideoImporterProgress> Progress;
		
		/// <summary>
		/// Unhooks the view model and the importer and drops both references, so their later
		/// notifications no longer reach this instance.
		/// </summary>
		protected override void DisposeDerived()
		{
			base.DisposeDerived();
			
		    if (m_videoImporterViewModel != null)
		    {
		        m_videoImporterViewModel.PropertyChanged -= OnVideoImporterViewModelPropertyChanged;
		        m_videoImporterViewModel.PublishingJob = null;
		        m_videoImporterViewModel.Dispose();
		        m_videoImporterViewModel = null;
		    }
			if (m_videoImporter != null)
			{
			    m_videoImporter.BackgroundWorkCompleted -= OnImportCompleted;
			    m_videoImporter.BackgroundWorkFailed -= OnImportFailed;
			    m_videoImporter.BackgroundWorkModified -= OnImportStateChanged;
			    m_videoImporter = null;
			}
		}

		/// <summary>
		/// Example: a CurrentContractor of 0 with NbrOfContractors of 3 gives the importing text
		/// followed by "1/3", and CurrentContractorNbr 1 in the event.
		/// </summary>
		protected void UpdateProgress()
		{
		    var currentProgress = (float) m_videoImporter.Progress;
			var message = string.Format("{0} {1}/{2}", EasyCaptureStrings.IDS_VIDEO_IMPORTER_IMPORTING, m_videoImporter.CurrentContractor + 1, m_videoImporter.NbrOfContractors);

			ShowStatus(message, currentProgress);

		    if (Progress != null)
		    {
		        Progress(this, new MultiVideoImporterProgress() {CurrentContractorNbr = m_videoImporter.CurrentContractor + 1, ContractorNbrs = m_videoImporter.NbrOfContractors, Progress = currentProgress});
            }
        }

        protected abstract void ShowStatus(string message, float progress);
        protected abstract void HideStatus();
        protected abstract void ShowSuccessStatus(string message);

	    /// <summary>
	    /// Only MediaFailedException error types listed below map to localized strings. Any other
	    /// exception has its Message formatted into the recorder error text. A null error returns
	    /// early, which leaves the status visible.
	    /// </summary>
	    private void DisplayError(Exception error)
	    {
			if (error == null)
				return;
				
	        HideStatus();
			
	        string message = null;
			var ex = error as MediaFailedException;
			if (ex != null)
			{
			    // An ErrorType not matched here leaves message null, so the status is hidden but
			    // no alert is shown.
			    if (ex.ErrorType == MediaFailedErrorType.ConnectionProblem)
					message = PresenterCommonViewModelStrings.IDS_ErrNoConnection;
				else if (ex.ErrorType == MediaFailedErrorType.InvalidMediaUri)
					message = PresenterCommonViewModelStrings.IDS_ErrInvalidUrl;
				else if (ex.ErrorType == MediaFailedErrorType.VideoFormatNotSupported)
					message = PresenterCommonViewModelStrings.IDS_ErrInvalidVideoFormat;
				else if (ex.ErrorType == MediaFailedErrorType.GenericFail)
					message = PresenterCommonViewModelStrings.IDS_ErrCannotCompleteAction;
				else if (ex.ErrorType == MediaFailedErrorType.UnknownError)
					message = PresenterCommonViewModelStrings.IDS_ErrUnknownError;
			}
			else
			{
				message = string.Format(EasyCaptureStrings.IDS_RECORDER_UNKNOWN_ERROR, error != null ? error.Message : null);
			}
			

			if (message != null)
			{
				ViewModelBase.SystemUIHandlerStatic.LocalShellHandler.Alert(message);
			}
		}

		private void OnVideoImporterViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		    // Only the "Progress" property is forwarded. Other view model changes are ignored.
		    if (BindableObject.IsProperty(sender, e, "Progress"))
		        UpdateProgress();
		}
		
		private void OnImportStateChanged(IBackgroundWorker worker, string propertyName)
		{
		    // Only State transitions are handled. Cancelled hides the status and raises Cancelled;
		    // Running shows the importing text at zero progress. Completion and failure arrive
		    // through their own worker events instead.
		    if (propertyName == "State")
			{
				if (m_videoImporter.State == BackgroundWorkerState.Cancelled)
				{
                    ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
                    {
                        HideStatus();
						if (Cancelled != null)
							Cancelled(this, null);
                    });
				    return;
				}
				
				if (m_videoImporter.State == BackgroundWorkerState.Running)
					ExtendedDispatcher.Dispatcher.BeginInvoke(() => ShowStatus(EasyCaptureStrings.IDS_VIDEO_IMPORTER_IMPORTING, 0f));
			}
		}

		private void OnImportCompleted(IBackgroundWorker worker)
		{
		    ExtendedDispatcher.Dispatcher.BeginInvoke(() => HandleCompletedImport());
		}

		/// <summary>
		/// Shows the success text at once. Success is raised afterwards through TimedInvoke with a
		/// 1500 delay.
		/// </summary>
		protected void HandleCompletedImport()
		{
		    ShowSuccessStatus(EasyCaptureStrings.IDS_VIDEO_IMPORTER_SUCCESSES);
		    
		    // The synchronization scheduler is notified only when a destination collection has
		    // been set.
		    if (Destination != -1L)
		    SynchronizationScheduler.Instance.DocumentCreated(null);
            
			ExtendedDispatcher.Dispatcher.TimedInvoke(1500L, () =>
			{
				if (Success != null)
					Success(this, null);
			});
		}

		private void OnImportFailed(IBackgroundWorker worker)
		{
            ExtendedDispatcher.Dispatcher.BeginInvoke(() => HandleFailedImport());
		}

	    /// <summary>
	    /// Takes the error from the job view model rather than from the worker, alerts the user if
	    /// possible, then always raises Failed.
	    /// </summary>
	    protected void HandleFailedImport()
	    {
	        DisplayError(m_videoImporterViewModel.Error);
	        if (Failed != null)
	            Failed(this, null);
	    }

		/// <summary>
		/// Own copy of the constructor's urls, passed to the importer as an array.
		/// </summary>
		private List<string> m_assetUrls;	
		private MultiVideoImporter m_videoImporter;
		private IPublishingJobViewModel m_videoImporterViewModel;
		private IVideoComponentFactory m_videoComponentFactory;
	}
}
