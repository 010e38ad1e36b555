/*
 * Event signatures for a recorder state change and for a recording stop carrying documents, scene
 * and exception.
 */
using System;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    public delegate void SceneRecorderStateChangedHandler(RecorderState oldState, RecorderState newState);
    public delegate void SceneRecorderRecordingStoppedHandler(ICaptureDocument captureDocument, IRecordingDocument recordingDocument, IPresenterItemScene scene, Exception error);
}
