
/*
 * Creates capture components. The scene recorder, network streamer and audio annotation recorder
 * are each built for a given capture document. The device enumerator lists source capture devices
 * unless another kind is passed.
 */
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Creates the recorders, streamers and capture device enumerators.
    /// </summary>
    public interface ICaptureComponentFactory
    {
        ISceneRecorder CreateSceneRecorder(ICaptureDocument captureDocument);
        INetworkMediaStreamer CreateNetworkMediaStreamer(ICaptureDocument captureDocument);
        IAudioAnnotationRecorder CreateAudioAnnotationRecorder(ICaptureDocument captureDocument);
        ICaptureDeviceEnumerator CreateCaptureDeviceEnumerator(CaptureDeviceEnumeratorKindEnum kind = CaptureDeviceEnumeratorKindEnum.SourceCaptureDevice);
        IEncodingProfileEnumerator CreateCaptureEncodingProfileEnumerator();
        IDataSourceRecorder CreateDataSourceRecorder();
    }
}
