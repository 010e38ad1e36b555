/*
 * Extends the basic video factory with creators for image drawing, image creation and conversion,
 * video and audio conversion, conversion profiles, media properties and a media buffer device.
 */
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IPlatformVideoComponentFactory : IPlatformBasicVideoComponentFactory
{
    IImageDrawingDevice CreateImageDrawingDevice();
    IImageCreator CreateImageCreator();
    IImageConverter CreateImageConverter();
    IVideoConverter CreateVideoConverter();
    IAudioConverter CreateAudioConverter();
    IEncodingProfileEnumerator CreateConversionEncodingProfileEnumerator();
    IMediaPropertiesRetriever CreateMediaPropertiesRetriever();
    /// <summary>
    /// Returns the Renmevik.Component.Media composer type, not the MediaCore IMediaStreamComposer
    /// that extends it.
    /// </summary>
    Renmevik.Component.Media.IMediaStreamComposer CreateMediaStreamComposer(ICaptureDevice captureDevice);
    IMediaBufferDevice CreateMediaBufferDevice();
}
