/*
 * Wraps one audio annotation recorder behind an on/off activation switch. Activating selects a
 * capture device, which is the enumerator's default when none is chosen yet. Selecting a device
 * builds a capture document, with an encoding profile chosen for the device at 64 kbps, and
 * creates the recorder through the factory. Start and stop requests are passed on only when the
 * recorder's current state allows them. Each recording goes to a file named from the item's
 * creation date. The recorder's state-change and recording-stopped events are re-raised to this
 * view model's own listeners.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Model.Presenter;
using System.ComponentModel;

namespace Renmevik.ViewModel.Media
{
  public class AudioAnnotationRecorderViewModel : DisposableViewModelBase, IAudioAnnotationRecorderViewModel
  {
    private CaptureDeviceEnumeratorHelper      m_captureDeviceEnumeratorHelper = null;
    private EncodingProfileEnumeratorHelper    m_encodingProfileEnumeratorHelper = null;
    private ICaptureComponentFactory           m_captureComponentFactory = null;
    private IAudioAnnotationRecorder           m_audioAnnotationRecorder = null;
    /// <summary>
    /// Changed only through SelectDevice; while it is null no recorder exists, and GetRecorderState
    /// then reports Undefined.
    /// </summary>
    private IAudioCaptureDevice                m_selectedCaptureDevice = null;
    /// <summary>
    /// Refreshed every time a capture document is built. CreateRecordingDocument reads its
    /// Extension for the output file name, so a device must be selected before recording.
    /// </summary>
    private IAudioEncodingProfile              m_selectedEncodingProfile = null;
    private bool                               m_isActive = false;

    /// <summary>
    /// Passed together with the selected device when picking the best suitable audio encoding
    /// profile.
    /// </summary>
    private const int                          DEFAULT_AUDIO_KBPS = 64;

    public AudioAnnotationRecorderViewModel(ICaptureComponentFactory captureComponentFactory)
    {
      m_captureComponentFactory = Guard.ArgumentNull("captureComponentFactory", captureComponentFactory);
      m_captureDeviceEnumeratorHelper = new CaptureDeviceEnumeratorHelper(captureComponentFactory, false);
      m_encodingProfileEnumeratorHelper = new EncodingProfileEnumeratorHelper(captureComponentFactory);
      m_audioAnnotationRecorder = null;
      m_selectedCaptureDevice = null;
      m_selectedEncodingProfile = null;
    }

    /// <summary>
    /// Releases the recorder directly, without calling StopRecord first as deactivation does.
    /// </summary>
    protected override void DisposeDerived()
    {
      DisposeAudioAnnotationRecorder();
      m_selectedCaptureDevice = null;
      m_selectedEncodingProfile = null;
    }

    public bool IsActivated
    {
      get { return m_isActive; }
    }

    /// <summary>
    /// Activating while already active does nothing. Deactivation runs in full every time, even
    /// when already inactive.
    /// </summary>
    public void Activate(bool activate)
    {
      if (activate)
      {
        if (!m_isActive)
        {
          // Deactivation clears the selection, so each reactivation falls back to the default
          // device. If that default is null, the view model still becomes active but has no
          // recorder, and its state stays Undefined.
          if (m_selectedCaptureDevice == null)
            SelectDevice(m_captureDeviceEnumeratorHelper.DefaultAudioCaptureDevice);
          m_isActive = true;
          Component.Media.Logger.LogInfo(">>> AudioAnnotationRecorder activated");
        }
      }
      else
      {
        // The stop must come before SelectDevice(null), because that call disposes the recorder.
        RecorderState state = GetRecorderState();
        if (state == RecorderState.Recording)
          StopRecord();
        if (m_selectedCaptureDevice != null)
          SelectDevice(null);
        m_isActive = false;
        Component.Media.Logger.LogInfo(">>> AudioAnnotationRecorder deactivated");
      }
    }

    /// <summary>
    /// The call is silently ignored unless a recorder exists and reports Ready; without a recorder
    /// the state is Undefined.
    /// </summary>
    public void StartRecord(IAnnotatableItem annotatableItem)
    {
      try
      {
        if (GetRecorderState() == Renmevik.Component.Media.RecorderState.Ready)
        {
          IRecordingDocument recordingDocument = CreateRecordingDocument(annotatableItem);
          m_audioAnnotationRecorder.StartRecord(annotatableItem, recordingDocument);
        }
      }
      catch (Exception)
      {
        throw;
      }
    }

    public void StopRecord()
    {
      try
      {
        if (GetRecorderState() == Renmevik.Component.Media.RecorderState.Recording)
          m_audioAnnotationRecorder.StopRecord();
      }
      catch (Exception)
      {
        throw;
      }
    }

    public RecorderState RecorderState
    {
      get
      {
        RecorderState state = GetRecorderState();
        return state;
      }
    }

    public long RecordedDuration
    {
      get
      {
        // Returns -1 whenever there is no active recording, including when there is no recorder at
        // all.
        return (GetRecorderState() == Renmevik.Component.Media.RecorderState.Recording) ? m_audioAnnotationRecorder.RecordedDuration : -1;
      }
    }

    public event AudioAnnotationRecorderStateChangedHandler RecorderStateChanged = null;
    public event AudioAnnotationRecorderRecordingStoppedHandler RecordingStopped = null;

    /// <summary>
    /// Handlers are removed before Dispose, so the released recorder can no longer call back into
    /// this view model.
    /// </summary>
    private void DisposeAudioAnnotationRecorder()
    {
      if (m_audioAnnotationRecorder != null)
      {
        m_audioAnnotationRecorder.StateChanged -= new Component.Media.AudioAnnotationRecorderStateChangedHandler(AudioAnnotationRecorder_StateChanged);
        m_audioAnnotationRecorder.RecordingStopped -= new Component.Media.AudioAnnotationRecorderRecordingStoppedHandler(AudioAnnotationRecorder_RecordingStopped);
        m_audioAnnotationRecorder.Dispose();
        m_audioAnnotationRecorder = null;
      }
    }

    private RecorderState GetRecorderState()
    {
      RecorderState recordingState = (m_audioAnnotationRecorder != null) ? m_audioAnnotationRecorder.State : RecorderState.Undefined; 
      return recordingState;
    }

    private void SelectDevice(Component.Media.IAudioCaptureDevice device)
    {
      // The previous recorder is always released first, so switching devices replaces it, and
      // passing null leaves none.
      DisposeAudioAnnotationRecorder();
      if (device != null)
      {
        m_selectedCaptureDevice = device;
        // CreateCaptureDocument reads m_selectedCaptureDevice, so the assignment above must come
        // before this call.
        m_audioAnnotationRecorder = m_captureComponentFactory.CreateAudioAnnotationRecorder(CreateCaptureDocument());
        m_audioAnnotationRecorder.StateChanged += new Component.Media.AudioAnnotationRecorderStateChangedHandler(AudioAnnotationRecorder_StateChanged);
        m_audioAnnotationRecorder.RecordingStopped += new Component.Media.AudioAnnotationRecorderRecordingStoppedHandler(AudioAnnotationRecorder_RecordingStopped);
        // A new recorder may already be past Undefined when it is created. Listeners then get a
        // synthetic Undefined-to-current transition with a null item, so they learn the starting
        // state. Releasing the recorder raises no such event.
        if (RecorderStateChanged != null && m_audioAnnotationRecorder.State != RecorderState.Undefined)
          RecorderStateChanged(null, RecorderState.Undefined, m_audioAnnotationRecorder.State);
      }
      else
      {
        m_selectedCaptureDevice = null;
      }
    }

    private Component.Media.ICaptureDocument CreateCaptureDocument()
    {
      ICaptureDocument captureDocument = null;
      m_selectedEncodingProfile = m_encodingProfileEnumeratorHelper.GetBestSuitableAudioEncodingProfile(m_selectedCaptureDevice, DEFAULT_AUDIO_KBPS);
      // Output node 0 lines up with the destination slot 0 that CreateRecordingDocument fills.
      ICaptureDocumentOutputNode outputNode = new CaptureDocumentOutputNode(0, m_selectedEncodingProfile);
      captureDocument = new SimpleCaptureDocument(m_selectedCaptureDevice, null, outputNode);
      return captureDocument;
    }

    private Component.Media.IRecordingDocument CreateRecordingDocument(IAnnotatableItem annotatableItem)
    {
      IRecordingDocument recordingDocument = new RecordingDocument();
      // The file name is built from the presenter item's creation date in universal sortable form
      // plus the selected profile's extension.
      IPresenterItem presenterItem = annotatableItem as IPresenterItem;
      string universalSortableName = DataFormatter.CreateUniversalSortableNameFromDateTime(presenterItem.CreatedDate);
      Uri recordedMediaFileDescriptor = MediaHelper.BuildMediaFileName(presenterItem, universalSortableName, m_selectedEncodingProfile.Extension, false);
      RecordingDestFileDescriptor recordingDestFileDescriptor = new RecordingDestFileDescriptor(recordedMediaFileDescriptor);
      recordingDocument.DestFileDescriptorMap[0] = recordingDestFileDescriptor;
      recordingDocument.ThumbnailDescriptor = null;
      return recordingDocument;
    }

    /// <summary>
    /// Forwards only the item and the error to listeners; the capture and recording documents are
    /// not passed on.
    /// </summary>
    private void AudioAnnotationRecorder_RecordingStopped(ICaptureDocument captureDocument, IRecordingDocument recordingDocument, IAnnotatableItem annotatableItem, Exception error)
    {
      MediaRecorderException recordingError = error as MediaRecorderException;
      if (recordingError != null)
      {
        bool recordedFileIsValid = recordingError.IsRecordedFileValid;
      }
      if (RecordingStopped != null)
        RecordingStopped(annotatableItem, error);
    }

    /// <summary>
    /// Re-raises the state change with the item, dropping the capture and recording documents.
    /// </summary>
    private void AudioAnnotationRecorder_StateChanged(ICaptureDocument captureDocument, IRecordingDocument recordingDocument, IAnnotatableItem annotatableItem, RecorderState oldState, RecorderState newState)
    {
      if (RecorderStateChanged != null)
        RecorderStateChanged(annotatableItem, oldState, newState);
    }
  }
}
