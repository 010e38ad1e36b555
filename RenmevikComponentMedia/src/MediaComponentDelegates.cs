/*
 * Declares the callback signatures the media component uses for data values, composition and
 * audio-player container changes, capture device list changes, audio annotation recording, image
 * creation and download progress. Each is a bare delegate type with no behaviour of its own.
 */
using System;
using Renmevik.Model.Data;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    // Event Handler Types:
    public delegate void DataChangedHandler(string streamTag, long timestamp, IDataValue value, bool isLastValue);

    public delegate void CompositionContainerChangedHandler(ICompositionView sender);
    public delegate void AudioPlayerContainerChangedHandler(ICompositionView sender);
    public delegate void CaptureDeviceListChangedHandler();

    public delegate void AudioAnnotationRecorderStateChangedHandler(ICaptureDocument captureDocument, IRecordingDocument recordingDocument, IAnnotatableItem annotatableItem, RecorderState oldState, RecorderState newState);
    /// <summary>
    /// Reports the end of an audio annotation recording; the error parameter carries an exception
    /// together with the documents and item the recording belonged to.
    /// </summary>
    public delegate void AudioAnnotationRecorderRecordingStoppedHandler(ICaptureDocument captureDocument, IRecordingDocument recordingDocument, IAnnotatableItem annotatableItem, Exception error);
    public delegate void CreateMemoryImageCompletedHandler(IImage image, ICreateMemoryImageClientObject clientObject);
    public delegate void CreateFileImageCompletedHandler(bool success, ICreateFileImageClientObject clientObject);

    public delegate void DownloadProgressChangedHandler(IProgressiveDownloadManager sender);
}
