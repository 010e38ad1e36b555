/*
 * Drives recording into a temporary match document through a scene recorder obtained from the
 * capture factory. Selecting a device disposes any previous recorder. It builds a capture document
 * with the best-suited encoding profile and creates a new recorder bound to the first scene of the
 * current document. Recorder state changes are forwarded to listeners. Start, stop, cancel and the
 * state-dependent queries act only in the recorder states they allow. When recording stops, the
 * handler either saves the document to the global cache as the last recorded one or deletes it;
 * both paths then create a fresh document for the next take. The save flag, set by start and stop
 * and cleared by cancel, decides which happens.
 */
using System;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.WindowsX;
using System.IO;
using Renmevik.Reporter;
using Renmevik.Common.Filtering;
using IDocument = Renmevik.Model.Drawing.IDocument;

namespace Renmevik.ViewModel.Media
{
	/// <summary>
	/// summary description for CaptureViewModel, provides model object of the MVVM pattern for the capture 
	/// presenter UI. The class allows to select a capture device and creates a scene recorder, which 
	/// allows to start, pause, resume, stop or cancel recording the video material.
	/// Selecting a device returns the preview transport control of the scene recorder.
	/// </summary>
	class CaptureViewModel : DisposableViewModelBase, ISceneDrawingControl
	{
		public event RecorderStateChangedHandler RecorderStateChanged;
		public event RecordingStoppedHandler RecordingStopped;

		// ********************************************************************
		public CaptureViewModel (ICaptureComponentFactory captureComponentFactory, IGlobalCacheManager globalCacheManager)
		{
			m_captureComponentFactory = Guard.ArgumentNull("captureComponentFactory", captureComponentFactory);
			m_globalCacheManager = Guard.ArgumentNull("globalCacheManager", globalCacheManager);

			m_encodingProfileEnumeratorHelper = new EncodingProfileEnumeratorHelper(captureComponentFactory);
			m_sceneRecorder = null;
			m_selectedCaptureDevice = null;
			m_selectedEncodingProfile = null;
			m_currentDocument = null;
			m_lastRecordedDocument = null;
			// Must be set before CreateCurrentDocument, which passes it to CreateTempMatch as the
			// collection for the first temporary match.
			m_destinationCollection = -1;

			CreateCurrentDocument();
		}

		// ********************************************************************
		public void StartRecord (VideoOrientationEnum videoOrientationEnum, Rect2? cropToArea = null)
		{
			// Set before the state check, so a later stop-triggered save is the default even if
			// nothing starts here.
			m_needToSaveDocument = true;
			try
			{
				// In any other state nothing happens and no error is raised; recording needs a
				// recorder whose preview is ready.
				if (this.GetRecorderState() == RecorderState.PreviewReady)
				{
					IPresenterItemScene scene = CurrentDocument.SceneList[0];
					IRecordingDocument recordingDocument = CreateRecordingDocument(scene, videoOrientationEnum, cropToArea);
					// The recording document's file name and thumbnail are derived from the first
					// scene of the current document.
					m_sceneRecorder.StartRecord(recordingDocument);
				}
			}
			catch (Exception)
			{
				// If we failed to start the record and error is sent to the front UI and delete current document
				try
				{
					// Replaces the half-started document with a fresh one; any error while
					// deleting is swallowed so the original exception is the one that reaches the
					// caller.
					DeleteCurrentDocument();
				}
				catch (Exception)
				{
				}
				// Rethrow exception for front UI
				throw;
			}
		}

		// ********************************************************************
		public void StopRecord()
		{
			try
			{
				RecorderState state = this.GetRecorderState();
				if (state == RecorderState.Recording ||
					state == RecorderState.Paused)
				{
					// Tells the RecordingStopped handler to save the document rather than delete
					// it once the recorder reports the stop.
					m_needToSaveDocument = true;
					m_sceneRecorder.StopRecord(false);
				}
			}
			catch (Exception)
			{
				// Rethrow exception for front UI
				throw;
			}
		}

		// ********************************************************************
		/// <summary>
		/// Stop the record of the current document
		/// </summary>
		/// <remarks>
		/// The current document will be deleted along with it source media file
		/// </remarks>
		public void CancelRecord()
		{
			try
			{
				RecorderState state = this.GetRecorderState();
				if (state == RecorderState.Recording ||
					state == RecorderState.Paused)
				{
					// Clearing the flag is the only difference from StopRecord: the same stop call
					// leads the handler to delete the document instead of saving it.
					m_needToSaveDocument = false;
					m_sceneRecorder.StopRecord(false);
				}
			}
			catch (Exception)
			{
				// Rethrow exception for front UI
				throw;
			}
		}

		// ********************************************************************
		public bool CanPauseRecord
		{
			get
			{
				// No recorder exists until SelectDevice is called with a device.
				if (m_sceneRecorder == null)
				{
					return false;
				}
				return m_sceneRecorder.CanPauseResumeRecord;
			}
		}

        // ********************************************************************
        public void PauseRecord()
		{
			try
			{
				// Assumes SelectDevice has already created a recorder; callers can consult
				// CanPauseRecord first.
				m_sceneRecorder.PauseRecord();
			}
			catch (Exception)
			{
				// Rethrow exception for front UI
				throw;
			}
		}

		// ********************************************************************
		public void ResumeRecord()
		{
			try
			{
				m_sceneRecorder.ResumeRecord();
			}
			catch (Exception)
			{
				// Rethrow exception for front UI
				throw;
			}
		}

        // ********************************************************************
        public RecorderState GetRecorderState()
		{
			if (m_sceneRecorder != null)
			{
				return m_sceneRecorder.State;
			}
			// Without a recorder, for example before a device is selected or after selecting null,
			// the state is reported as NotReady.
			return RecorderState.NotReady;
		}

		// ********************************************************************
		public long GetRecordedDuration()
		{
			RecorderState recState = this.GetRecorderState();
			if (recState == RecorderState.Recording ||
				recState == RecorderState.Paused)
			{
				return m_sceneRecorder.GetRecordedDuration();
			}
			else
			{
				// -1 signals that nothing is being recorded or paused, so there is no duration.
				return -1;
			}
		}

		// ********************************************************************
		public IPreviewTransportControl SelectDevice(IVideoAudioCaptureDevice device, IVideoAudioEncodingProfile desiredEncodingProfile)
		{
			// The old recorder is torn down first so that only one recorder at a time is bound to
			// the current document's scene.
			DisposeSceneRecorder();
			// Must be assigned before CreateCaptureDocument, which reads it to pick the encoding
			// profile and build the capture document.
			m_selectedCaptureDevice = device;
			if (device != null)
			{
				var document = CreateCaptureDocument(desiredEncodingProfile);
				m_sceneRecorder = m_captureComponentFactory.CreateSceneRecorder(document);
				// Reapplies any data input device chosen earlier, so that choice survives
				// switching the video device.
				m_sceneRecorder.SelectDataInputDevice(m_selectedDataInputDevice);
				m_sceneRecorder.Scene = (CurrentDocument != null) ? CurrentDocument.SceneList[0] : null;
				m_sceneRecorder.StateChanged += SceneRecorder_StateChanged;
				m_sceneRecorder.RecordingStopped += SceneRecorder_RecordingStopped;
				// A recorder can already be past NotReady when created, so listeners get a
				// synthetic transition from NotReady to learn its starting state.
				if (RecorderStateChanged != null && m_sceneRecorder.State != RecorderState.NotReady)
				{
					RecorderStateChanged(RecorderState.NotReady, m_sceneRecorder.State);
				}
				return m_sceneRecorder.PreviewTransportControl;
			}
			// Selecting null leaves no recorder, so the state becomes NotReady and there is no
			// preview.
			return null;
		}

		// ********************************************************************
		public void SelectDataInputDevice(IDataCaptureDevice device)
		{
			// Remembered so it is also applied to recorders created by later SelectDevice calls.
			m_selectedDataInputDevice = device;
			if (m_sceneRecorder != null)
			{
				m_sceneRecorder.SelectDataInputDevice(device);
			}
		}
        // ********************************************************************
        public IClock MasterClock
		{
			get
			{
				if (m_sceneRecorder == null)
					return null;
				return m_sceneRecorder.MasterClock;
			}
		}

        #region ISceneDrawingControl Members

        // ********************************************************************
        public MediaProperties MediaProperties
		{
			get
			{
				// Null when there is no document or its first scene is null.
				if (CurrentDocument == null || CurrentDocument.SceneList[0] == null)
				{
					return null;
				}
				return CurrentDocument.SceneList[0].MediaProperties;
			}
		}

        // ********************************************************************
        void Renmevik.Component.Media.ISceneDrawingControl.SetSceneDrawing(IDocument document)
		{
			((IMultiViewDrawingDocumentOwner)CurrentDocument.SceneList[0]).SetViewDrawingDocument(0, document);
		}

		// ********************************************************************
		void Renmevik.Component.Media.ISceneDrawingControl.AddImageResource(IImageResource image)
		{
			// Adding only when absent keeps a repeated add of the same image from duplicating it.
			if (!CurrentDocument.SceneList[0].ImageResourceManager.ContainsImageResource(image))
			{
				CurrentDocument.SceneList[0].ImageResourceManager.AddImageResource(image);
			}
		}

		// ********************************************************************
		void Renmevik.Component.Media.ISceneDrawingControl.RemoveImageResource(string id)
		{
			CurrentDocument.SceneList[0].ImageResourceManager.RemoveImageResource(id);
		}

		#endregion

		// ********************************************************************
		public long DestinationCollection
		{
			get
			{
				return m_destinationCollection;
			}
			set
			{
				// Setting the same value leaves the current document untouched.
				if (m_destinationCollection == value)
					return;

				var state = this.GetRecorderState();
				// The collection cannot change during a take because the document being recorded
				// belongs to the old collection.
				if (state == RecorderState.Recording || state == RecorderState.Paused)
					throw new InvalidOperationException();

				m_destinationCollection = value;
				// Replaces the current document so that the new temporary match is created in the
				// new collection.
				DeleteCurrentDocument();
			}
		}

        // ********************************************************************
        public string DocumentBaseName { get; set; }

        // ********************************************************************
        public IPresenterItemMatch CurrentDocument
		{
			get
			{
				return m_currentDocument;
			}
			set
			{
				// Every document change also rebinds the recorder, if any, to the new first scene
				// so that recording targets the right document.
				m_currentDocument = value;
				RaisePropertyChanged("CurrentDocument");
				if (m_sceneRecorder != null)
				{
					m_sceneRecorder.Scene = (m_currentDocument != null) ? m_currentDocument.SceneList[0] : null;
				}
			}
		}

		// ********************************************************************
		public IPresenterItemMatch LastRecordedDocument
		{
			get
			{
				return m_lastRecordedDocument;
            }
            set
            {
                m_lastRecordedDocument = value;
                RaisePropertyChanged("LastRecordedDocument");
            }
		}


		// ********************************************************************
		// ********************************************************************
		// Private variables
		EncodingProfileEnumeratorHelper		m_encodingProfileEnumeratorHelper;

		ICaptureComponentFactory m_captureComponentFactory;
		ISceneRecorder m_sceneRecorder;
		IVideoAudioCaptureDevice m_selectedCaptureDevice;
        IDataCaptureDevice m_selectedDataInputDevice;
		IVideoEncodingProfile m_selectedEncodingProfile;
		IPresenterItemMatch m_lastRecordedDocument;
		IPresenterItemMatch m_currentDocument;
		IGlobalCacheManager m_globalCacheManager;
		long m_destinationCollection;
		/// <summary>
		/// True means the next RecordingStopped saves the document; CancelRecord sets it false.
		/// </summary>
		public bool m_needToSaveDocument = true;


        void SceneRecorder_RecordingStopped(ICaptureDocument captureDocument, IRecordingDocument recordingDocument, IPresenterItemScene scene, Exception error)
		{
            // we need to check the exception type

            // check if media was correctly saved to file
            MediaRecorderException mediaException = error as MediaRecorderException;
            // A media error with an invalid recorded file always discards the document, whatever
            // the save flag says.
            if (mediaException != null && !mediaException.IsRecordedFileValid)
            {
                DeleteCurrentDocument();
            }
            // else : no media problem
            else if (m_needToSaveDocument)
            {
                SaveCurrentDocument();
            }
            else
            {
                DeleteCurrentDocument();
            }
            // Listeners are notified after the document has been saved or deleted; the error
            // passed on may be null.
            if (RecordingStopped != null)
				RecordingStopped(error);
		}

		void SceneRecorder_StateChanged(RecorderState oldState, RecorderState newState)
		{
			if (RecorderStateChanged != null)
			{
				// Forwards the recorder's transitions unchanged to this view model's listeners.
				RecorderStateChanged(oldState, newState);
			}
		}

		// ********************************************************************
		void CreateCurrentDocument()
		{
			IPresenterItemMatch m = null;
			try
			{
				// The temporary match is created in the current destination collection; the scene
				// is named from its own creation date.
				m = m_globalCacheManager.PresenterItemFactory.CreateTempMatch(true, DateTimeOffset.UtcNow, this.DestinationCollection);
				IPresenterItemScene scene = m_globalCacheManager.PresenterItemFactory.CreateTempScene(true);
				m.AddScene(scene);
				scene.Name = DataFormatter.CreateUniversalSortableNameFromDateTime(scene.CreatedDate);
				// Assigning through the property raises the change notification and rebinds any
				// existing recorder to the new scene.
				this.CurrentDocument = m;
			}
			catch (Exception)
			{
				try
				{
					if (m != null)
					{
						// Removes a partly built match so that a failed creation does not leave it
						// behind; errors from this cleanup are swallowed.
						m.DeleteMatch();
						m = null;
					}
				}
				catch (Exception)
				{
				}
				// Rethrow exception for the upper layers to handle
				throw;
			}
		}

		// ********************************************************************
		void SaveCurrentDocument()
		{
			if (m_currentDocument != null)
			{
				// Listeners re-read MediaProperties from the finished scene before the document is
				// handed off.
				RaisePropertyChanged("MediaProperties");
				m_globalCacheManager.PresenterDataGlobalCache.AddPresenterItem(m_currentDocument, true);
				if (!String.IsNullOrEmpty(DocumentBaseName))
				{
					// Example: with base name "Lesson" and document name N, the saved name becomes
					// "Lesson - N"; an empty base name leaves the name unchanged.
					m_currentDocument.Name = string.Format("{0} - {1}", this.DocumentBaseName, m_currentDocument.Name);
				}
				m_currentDocument.MediaAreLocal = true;
                m_currentDocument.UpdateDB(PresenterItemPropertyEnum.MediaAreLocal);
				LastRecordedDocument = m_currentDocument;
				// The field is cleared directly so the saved match is not deleted or rebound;
				// CreateCurrentDocument then installs the replacement through the property.
				m_currentDocument = null;
			}
			CreateCurrentDocument();
		}

		// ********************************************************************
		void DeleteCurrentDocument()
		{
			if (m_currentDocument != null)
			{
				// Deletes the match together with what it holds before a fresh document replaces
				// it.
				m_currentDocument.DeleteMatch();
				m_currentDocument = null;
			}
            
            CreateCurrentDocument();
		}

		// ********************************************************************
		protected ICaptureDocument CreateCaptureDocument(IVideoAudioEncodingProfile desiredEncodingProfile)
		{
			// Chosen from the selected device and the desired profile; the result may be null, in
			// which case the log line below is skipped.
			m_selectedEncodingProfile = m_encodingProfileEnumeratorHelper.GetBestSuitableVideoEncodingProfile(m_selectedCaptureDevice, desiredEncodingProfile);
			if (m_selectedEncodingProfile != null)
			{
				Logger.LogInfo("CreateCaptureDocument: selected profile=" + m_selectedEncodingProfile.Name);
			}
			// Output node 0 corresponds to the destination descriptor stored at key 0 by
			// CreateRecordingDocument.
			ICaptureDocumentOutputNode outputNode = new CaptureDocumentOutputNode(0, m_selectedEncodingProfile);
			ISwitchableCaptureDevice switchable = m_selectedCaptureDevice as ISwitchableCaptureDevice;
			if (switchable != null)
			{
				// Lets a device that switches between underlying devices pick the first one that
				// can produce the chosen profile.
				switchable.SelectFirstCaptureDeviceMatchingEncodingProfile(m_selectedEncodingProfile);
			}
			ICaptureDocument captureDocument = new SimpleCaptureDocument(m_selectedCaptureDevice, m_selectedDataInputDevice, outputNode);
			return captureDocument;
		}

		// ********************************************************************
		protected IRecordingDocument CreateRecordingDocument(IPresenterItemScene scene, VideoOrientationEnum videoOrientationEnum, Rect2? cropToArea)
		{
			IRecordingDocument recordingDocument = new RecordingDocument();

			// Create destination's file descriptor
			string baseFileName = DataFormatter.CreateUniversalSortableNameFromDateTime(scene.CreatedDate);

			// Uses the profile chosen in CreateCaptureDocument, so SelectDevice must have run
			// before recording starts.
			Uri destUri = MediaHelper.BuildMediaFileName(scene, baseFileName, m_selectedEncodingProfile.Extension, false);
			RecordingDestFileDescriptor fileDescriptor = new RecordingDestFileDescriptor(destUri, new VideoOrientation(videoOrientationEnum), cropToArea);
			// Key 0 ties this destination to the capture document's output node 0.
			recordingDocument.DestFileDescriptorMap[0] = fileDescriptor;

            // Create destination's thumbnail descriptor
            ThumbnailDescriptor thumbnailDescriptor = MediaHelper.CreateThumbnailDescriptor(scene, 0, false);
            // Need camera id to select correct camera on reload
            thumbnailDescriptor.CaptureDevicePath = m_selectedCaptureDevice.Path;
            recordingDocument.ThumbnailDescriptor = thumbnailDescriptor;
			return recordingDocument;
		}

		// ********************************************************************
		protected override void DisposeDerived()
		{
			// The recorder is disposed first so that it stops raising state changes into this
			// object while the document is removed.
			DisposeSceneRecorder();
			if (m_currentDocument != null)
			{
				// An unsaved document is discarded on disposal, and unlike DeleteCurrentDocument
				// no replacement is created.
				m_currentDocument.DeleteMatch();
				m_currentDocument = null;
			}
			m_encodingProfileEnumeratorHelper = null;
			m_selectedCaptureDevice = null;
			m_selectedEncodingProfile = null;
			m_currentDocument = null;
			m_lastRecordedDocument = null;
		}

		// ********************************************************************
		protected void DisposeSceneRecorder()
		{
			if (m_sceneRecorder != null)
			{
				// Unsubscribing before Dispose keeps state changes raised during disposal from
				// being forwarded to listeners.
				m_sceneRecorder.StateChanged -= SceneRecorder_StateChanged;
				m_sceneRecorder.Dispose();
				m_sceneRecorder = null;
			}
		}
    }
}
