using System;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.MediaCore
{
	/// <summary>
	/// Class that allows for audio capture and thus comments recording
	/// </summary>
	public class AudioAnnotationRecorder : DisposableObject, IAudioAnnotationRecorder
	{
		//--------------------
		// internal        
		//--------------------

		/// <summary>
		/// Create a new instance of the AudioAnnotationRecorder class
		/// </summary>
		/// <param name="platformCaptureComponentFactory">Factory to create captured devices (video, audio, etc)</param>
		/// <param name="captureDocument">Capture document that will be used to get current audio recorder settings</param>
		internal AudioAnnotationRecorder(IPlatformCaptureComponentFactory platformCaptureComponentFactory, ICaptureDocument captureDocument) : base()
		{
			//Create the audio recorder
			m_audioRecorder = platformCaptureComponentFactory.CreateAudioRecorder(captureDocument);
			
			// Failing here means every other member can assume a recorder exists from the start.
			if (m_audioRecorder != null)
			{
				//Attach events
				m_audioRecorder.StateChanged += new MediaRecorderStateChangedHandler(m_audioRecorder_StateChanged);
				m_audioRecorder.RecordingStopped += new RecordingStoppedHandler(m_audioRecorder_RecordingStopped);
			}
			else
				throw new MediaComponentException("AudioRecorder: platformCaptureComponentFactory.CreateAudioRecorder returned null!");
		}

		//--------------------
		// derived from DisposableObject
		//--------------------

		/// <summary>
		/// Dispose disposable resources
		/// </summary>
		protected override void DisposeDerived()
		{
			if (m_audioRecorder != null)
				m_audioRecorder.Dispose();
		}

		//--------------------
		// public        
		//--------------------
  
		/// <summary>
		/// Start recording
		/// </summary>
		public void StartRecord(IAnnotatableItem annotatableItem, IRecordingDocument recordingDocument)
		{
			// Both are stored before recording starts because the stop handler checks the
			// recording document and attaches the comment to this item.
			m_annotatableItem = annotatableItem;
			m_recordingDocument = recordingDocument;

			m_audioRecorder.StartRecord(recordingDocument);
		}

		/// <summary>
		/// Stop recording
		/// </summary>
		public void StopRecord()
		{
			m_audioRecorder.StopRecord(false);
		}

		/// <summary>
		/// Recorded duration
		/// </summary>
		public long RecordedDuration
		{
			get { return m_audioRecorder.RecordedDuration; }
		}

		/// <summary>
		/// Recorder state
		/// </summary>
		public RecorderState State
		{
			get { return m_audioRecorder.State; }
		}

		//--------------------
		// events
		//--------------------

		/// <summary>
		/// State of audio recorder changed event
		/// </summary>
		public event AudioAnnotationRecorderStateChangedHandler StateChanged;

		/// <summary>
		/// The audio recorder has stopped recording
		/// </summary>
		public event AudioAnnotationRecorderRecordingStoppedHandler RecordingStopped;

		//--------------------
		// private
		//--------------------
		
		/// <summary>
		/// The audio recorder has stopped recording
		/// </summary>
		private void m_audioRecorder_RecordingStopped(IMediaRecorder sender, long firstSampleTimestamp, long recordedDuration, Exception exception)
		{
			// The comment is added to the item before RecordingStopped is raised, so subscribers
			// already see the new comment.
			HandleRecordingStopped(sender.CaptureDocument, sender.RecordingDocument, recordedDuration, exception);

			if (RecordingStopped != null)
				RecordingStopped(sender.CaptureDocument, sender.RecordingDocument, m_annotatableItem, exception);
		}

		/// <summary>
		/// State of audio recorder changed
		/// </summary>
		private void m_audioRecorder_StateChanged(IMediaRecorder sender, RecorderState oldState, RecorderState newState)
		{
			// Subscribers are notified before the RecordingOver cleanup below, so they still
			// receive that final transition.
			if (StateChanged != null)
				StateChanged(sender.CaptureDocument, sender.RecordingDocument, m_annotatableItem, oldState, newState);

			// If capture session over, cleanup our management structures
			if (newState == RecorderState.RecordingOver)
			{
				// Once RecordingOver is reached, the handlers are detached and the recorder
				// reference is cleared. From then on the instance is used up and does not record
				// again.
				m_audioRecorder.StateChanged -= new MediaRecorderStateChangedHandler(m_audioRecorder_StateChanged);
				m_audioRecorder.RecordingStopped -= new RecordingStoppedHandler(m_audioRecorder_RecordingStopped);

				m_audioRecorder = null;
			}
		}

		/// <summary>
		/// Recording has stopped, add audio comment
		/// </summary>
		private void HandleRecordingStopped(ICaptureDocument captureDocument, IRecordingDocument recordingDocument, long recordedDuration, Exception error)
		{
			// Check identify of audio capture job
			if (recordingDocument != m_recordingDocument)
				throw new MediaComponentException("AudioRecorder.HandleRecordingStopped: recordingDocument != m_recordingDocument");

			// Conversion error checks
			MediaRecorderException recorderException = error as MediaRecorderException;
			// An exception that still leaves a valid file goes on to produce comments. An invalid
			// file returns early and keeps m_recordingDocument set.
			if (recorderException != null && !recorderException.IsRecordedFileValid)
				return;

			//Loop through all capture outputs
			for (int i = 0; i < captureDocument.CaptureDocumentOutputNodes.Count; i++)
			{
				// Sanity checks
				ICaptureDocumentOutputNode captureDocumentOutputNode = captureDocument.CaptureDocumentOutputNodes[i];

				// Outputs without a destination entry are skipped. Only outputs with an audio
				// encoding profile become comments, one per output.
				if (m_recordingDocument.DestFileDescriptorMap.ContainsKey(captureDocumentOutputNode.Id))
				{
					RecordingDestFileDescriptor destFileDescriptor = m_recordingDocument.DestFileDescriptorMap[captureDocumentOutputNode.Id];

					if (destFileDescriptor == null || destFileDescriptor.DestPath == null)
						throw new MediaComponentException("AudioRecorder.HandleRecordingStopped: destFileDescriptor == null || destFileDescriptor.DestPath == null");

					if (captureDocumentOutputNode.EncodingProfile is IAudioEncodingProfile && m_annotatableItem != null)
					{						
						AudioComment audioComment = new AudioComment();
						// A new Uri is built from the absolute form of the destination path.
						audioComment.AudioURL = new Uri(destFileDescriptor.DestPath.AbsoluteUri);
						m_annotatableItem.AddAudioComment(audioComment, true);
					}
				}
			}

			//Release ref to audio capture job
			m_recordingDocument = null;
		}

		//--------------------
		// data
		//--------------------

		private IAudioRecorder m_audioRecorder;
		private IAnnotatableItem m_annotatableItem;
		private IRecordingDocument m_recordingDocument;
	}
}
