/*
 * Records a presenter scene by driving a platform video recorder alongside a data-source recorder,
 * then turns the finished recording into scene tracks. Start, stop, pause and resume go to the
 * video recorder; the data recorder runs only when a data input device is selected and reads from
 * the DataSourceManager of the scene assigned through Scene. When the video recorder reports
 * RecordingStopped, HandleRecordingStopped adds each recorded output file as a device track,
 * shifts data sample times to the first video sample, sets cue points and asks for a thumbnail,
 * and only then is this object's RecordingStopped event raised. Once the video recorder reaches
 * Closed its handlers are removed and the reference is dropped.
 */
using System;
using System.Security;

using Renmevik.Common;
using Renmevik.Library.Base;

using Renmevik.Component.Media;

using Renmevik.Model.Presenter;

namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// This is an implementation of ISceneRecorder supporting video recording
    /// </summary>
    public class SceneRecorder : DisposableObject, ISceneRecorder
    {
        /// <summary>
        /// If either factory throws, the partly built object is disposed before the exception is
        /// rethrown. A null video recorder is an error, while a null videoComponentFactory only
        /// means no thumbnails are made.
        /// </summary>
        internal SceneRecorder(IPlatformCaptureComponentFactory platformCaptureComponentFactory, ICaptureComponentFactory captureComponentFactory, IVideoComponentFactory videoComponentFactory, ICaptureDocument captureDocument)
        {
            try
            {
                m_videoRecorder = platformCaptureComponentFactory.CreateVideoRecorder(captureDocument);
                m_dataRecorder = captureComponentFactory.CreateDataSourceRecorder();
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }

            if (m_videoRecorder != null)
            {
                m_videoRecorder.StateChanged += new MediaRecorderStateChangedHandler(m_videoRecorder_StateChanged);
                m_videoRecorder.RecordingStopped += new RecordingStoppedHandler(m_videoRecorder_RecordingStopped);
            }
            else throw new MediaComponentException("SceneRecorder: platformCaptureComponentFactory.CreateVideoRecorder returned null!");

            if (videoComponentFactory != null)
            {
                m_thumbnailCreator = videoComponentFactory.CreatePresenterItemThumbnailCreator();
            }
        }

        /// <summary>
        /// The thumbnail creator is set to null after disposal so a second dispose doesn't dispose
        /// it again.
        /// </summary>
        protected override void DisposeDerived()
        {
            if (m_videoRecorder != null)
                m_videoRecorder.Dispose();

            if (m_thumbnailCreator != null)
            {
                m_thumbnailCreator.Dispose();
                m_thumbnailCreator = null;
            }
        }

        public IPresenterItemScene Scene
        {
            get { return m_scene; }
            // The data recorder follows the scene's DataSourceManager, and a null scene clears it,
            // so the scene should be set before StartRecord.
            set
            {
                m_scene = value;
                m_dataRecorder.DataSourceManager = m_scene == null ? null : m_scene.DataSourceManager;
            }
        }

        public void StartRecord(IRecordingDocument recordingDocument)
        {
            m_recordingDocument = recordingDocument;

            // Data samples are recorded only when SelectDataInputDevice has supplied a device.
            if(m_dataRecorder.DataSourceDevice != null)
                m_dataRecorder.Run();

            m_videoRecorder.StartRecord(recordingDocument);
            // This clock time is only provisional; HandleRecordingStopped replaces it with the
            // first sample timestamp of the recording.
            m_startTimestamp = MasterClock.Time;

            Logger.LogInfo(String.Format("SceneRecorder.StartRecord: Start ts: {0}", m_startTimestamp));
        }

        public void StopRecord(bool stopImmediately = false)
        {
            m_videoRecorder.StopRecord(stopImmediately);
        }

        public bool CanPauseResumeRecord
        {
            get
            {
                // After the video recorder reaches Closed the field is null, and this property
                // then reports false.
                if (m_videoRecorder == null)
                    return false;

                return m_videoRecorder.CanPauseRecord;
            }
        }

        public void PauseRecord()
        {
            m_videoRecorder.PauseRecord();
        }
        
        public void ResumeRecord()
        {
            m_videoRecorder.ResumeRecord();
        }

        public long GetRecordedDuration()
        {
            return m_videoRecorder.RecordedDuration;
        }

        public RecorderState State
        {
            get { return m_videoRecorder.State; }
        }

        public IClock MasterClock
        {
            get { return m_videoRecorder.MasterClock; }
        }

        public IPreviewTransportControl PreviewTransportControl
        {
            get { return m_videoRecorder as IPreviewTransportControl; }
        }

        public void SelectDataInputDevice(IDataCaptureDevice device)
        {
            // The device's clock is bound to the recorder's master clock so data samples are
            // stamped on the same timeline as the video.
            m_dataRecorder.DataSourceDevice = device as IDataSourceDeviceProxy;
            if (device != null)
                m_dataRecorder.DataSourceDevice.Clock = MasterClock;
        }

        #region Events of ISceneRecorders

        /// <summary>
        /// The StateChanged event is fired when the State property of this object changes.
        /// </summary>
        public event SceneRecorderStateChangedHandler StateChanged;

        public event SceneRecorderRecordingStoppedHandler RecordingStopped;

        #endregion // Events of ISceneRecorders

        #region Message handling from the video recorder and its presenter item

        /// <summary>
        /// The scene stops being the current media and is marked for a content refresh before the
        /// tracks are added, and subscribers are told only after HandleRecordingStopped has
        /// finished.
        /// </summary>
        private void m_videoRecorder_RecordingStopped(IMediaRecorder sender, long firstSampleTimestamp, long recordedDuration, Exception exception)
        {
            SceneStatusInfo.RemoveStatusInfoFromMatch(m_scene, PresenterItemStatusInfoEnum.IsCurrentMedia);
            SceneStatusInfo.AddStatusInfoToMatch(m_scene, PresenterItemStatusInfoEnum.PresenterContentNeedsRefresh);

            HandleRecordingStopped(sender.CaptureDocument, sender.RecordingDocument, firstSampleTimestamp, recordedDuration, exception);

            RecordingStopped?.Invoke(sender.CaptureDocument, sender.RecordingDocument,
                m_scene, exception);
        }

        private void m_videoRecorder_StateChanged(IMediaRecorder sender, RecorderState oldState, RecorderState newState)
        {
            // IsCurrentMedia is added only on the transition into Recording, so repeated Recording
            // notifications don't add it again.
            if (oldState != RecorderState.Recording && newState == RecorderState.Recording)
            {
                SceneStatusInfo.AddStatusInfoToMatch(m_scene, PresenterItemStatusInfoEnum.IsCurrentMedia);
            }

            SceneRecorderStateChangedHandler handler = StateChanged;
            if (handler != null)
                handler(oldState, newState);

            // recording is over; clear all references to pending file recorder
            if (newState == RecorderState.Closed)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method; after this the recorder no longer calls back into this
                // object.
                m_videoRecorder.StateChanged -= new MediaRecorderStateChangedHandler(m_videoRecorder_StateChanged);
                m_videoRecorder.RecordingStopped -= new RecordingStoppedHandler(m_videoRecorder_RecordingStopped);
                m_videoRecorder = null;
            }
        }

        /// <summary>
        /// The stopped document must be the one passed to StartRecord, or a MediaComponentException
        /// is thrown. A recorder exception that marks the file as invalid ends the method before
        /// any track is added, leaving m_recordingDocument and the data recorder as they were.
        /// </summary>
        void HandleRecordingStopped(ICaptureDocument captureDocument, IRecordingDocument recordingDocument, long firstSampleTimestamp, long recordedDuration, Exception error)
        {
            if (recordingDocument != m_recordingDocument)
                throw new MediaComponentException("SceneRecorder.HandleRecordingStopped: recordingDocument != m_recordingDocument");

            MediaRecorderException fileValidException = error as MediaRecorderException;
            if(fileValidException != null && !fileValidException.IsRecordedFileValid)
            {
                return;
            }

            // For example, a first sample at 5000000 makes the later shift move every data sample
            // back by 5000000, so data and video both start at 0.
            m_startTimestamp = firstSampleTimestamp;
            bool sampleTimesShifted = false;

            // Output nodes without an entry in the destination map are skipped; a listed node
            // whose descriptor or path is null throws.
            for (int i = 0; i < captureDocument.CaptureDocumentOutputNodes.Count; i++)
            {
                ICaptureDocumentOutputNode node = captureDocument.CaptureDocumentOutputNodes[i];
                if (!m_recordingDocument.DestFileDescriptorMap.ContainsKey(node.Id))
                    continue;

                RecordingDestFileDescriptor destFileDescriptor = m_recordingDocument.DestFileDescriptorMap[node.Id];
                if (destFileDescriptor == null || destFileDescriptor.DestPath == null)
                    throw new MediaComponentException("SceneRecorder.HandleRecordingStopped: destFileDescriptor == null || destFileDescriptor.DestPath == null");

                MediaProperties outputMediaProps = null;
                if (destFileDescriptor.OutputMediaProperties != null)
                {
                    // for IP capture videos, the media properties were recorded when metadata is available (right away)
                    // and not be updated upon complete of the recording because e.g. the header of the last file in the
                    // segmentation of the recording file was not updated
                    outputMediaProps = new MediaProperties();
                    destFileDescriptor.OutputMediaProperties.DeepCopyTo(outputMediaProps);
                }
                else if(node.EncodingProfile is IVideoEncodingProfile)
                {
                    outputMediaProps = new MediaProperties();

                    IVideoEncodingProfile videoProfile = node.EncodingProfile as IVideoEncodingProfile;
                    outputMediaProps.AverageTimePerFrame = videoProfile.FrameRate.AverageTimePerFrameRoundedAsLong;
                    outputMediaProps.FrameRateNumerator = videoProfile.FrameRate.Numerator;
                    outputMediaProps.FrameRateDenominator = videoProfile.FrameRate.Denominator;
                    System.Windows.Point transformedSize = destFileDescriptor.VideoOrientation.GetTransformedSize(videoProfile.VideoSize);
                    outputMediaProps.Width = (int)transformedSize.X;
                    outputMediaProps.Height = (int)transformedSize.Y;
                    outputMediaProps.Duration = recordedDuration;
                    outputMediaProps.PixelAspectRatio = destFileDescriptor.VideoOrientation.GetTransformedAspectRatio(videoProfile.PixelAspectRatio);
                    outputMediaProps.FrameType = FrameType.Convert(videoProfile.FrameType);
                }

                if (outputMediaProps != null)
                {
                    if (m_scene != null)
                    {
                        // correct time badly shifted while recording
                        if (!sampleTimesShifted)
                        {
                            m_scene.DataSourceManager.ShiftSampleTimes(-m_startTimestamp);
                            sampleTimesShifted = true;
                        }

                        // add the track now with its correct duration - the recording master clock should also has been adjusted
                        m_scene.AddDeviceTrack(destFileDescriptor.DestPath, outputMediaProps);
                        // The cue range spans the whole track, from 0 to the recorded duration.
                        m_scene.CueIn = 0;
                        m_scene.CueOut = outputMediaProps.Duration;

                        if(m_thumbnailCreator != null && recordingDocument.ThumbnailDescriptor != null)
                        {
                            m_thumbnailCreator.CreateThumbnail(m_scene, recordingDocument.ThumbnailDescriptor);
                        }
                    }

                    // Runs for each node that produced properties, whether or not a scene is set.
                    m_dataRecorder.Stop();
                    m_dataRecorder.DataSourceManager = null;
                }
            }

            // this capture doc is done
            m_recordingDocument = null;
        }

        #endregion // Message handling from the video recorder and its presenter item

        IPresenterItemScene m_scene;
        IVideoRecorder m_videoRecorder;
        IDataSourceRecorder m_dataRecorder;
        IRecordingDocument m_recordingDocument;
        IPresenterItemThumbnailCreator m_thumbnailCreator;
        /// <summary>
        /// Holds the master clock time from StartRecord until a valid stop replaces it with the
        /// first sample timestamp.
        /// </summary>
        long m_startTimestamp;
    }
}
