/*
 * A platform factory for capture. It provides enumerators for capture devices, encoding profiles
 * and data capture devices. It also creates video and audio recorders and a network streamer, each
 * of which takes a capture document.
 */
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IPlatformCaptureComponentFactory
{
    ICaptureDeviceEnumerator CreateCaptureDeviceEnumerator();
    IEncodingProfileEnumerator CreateCaptureEncodingProfileEnumerator();
    IDataCaptureDeviceEnumerator CreateDataCaptureDeviceEnumerator();
    IVideoRecorder CreateVideoRecorder(ICaptureDocument captureDocument);
    IAudioRecorder CreateAudioRecorder(ICaptureDocument captureDocument);
    INetworkMediaStreamer CreateNetworkMediaStreamer(ICaptureDocument captureDocument);
}
