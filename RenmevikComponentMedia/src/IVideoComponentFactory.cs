/*
 * Extends the basic video factory with creators for image composing and creating, presenter item
 * thumbnails, and image, video and audio conversion. It also creates a conversion profile
 * enumerator, a media properties retriever, a media stream composer tied to a capture device, and
 * a media buffer device.
 */
using Renmevik.Component.MediaCore;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Creates the image, conversion and media-buffer components of the media component.
    /// </summary>
    public interface IVideoComponentFactory : IBasicVideoComponentFactory
    {
        IImageComposer CreateImageComposer();
        IImageCreator CreateImageCreator();
        IPresenterItemThumbnailCreator CreatePresenterItemThumbnailCreator();
        IImageConverter CreateImageConverter();
        IVideoConverter CreateVideoConverter();
        IAudioConverter CreateAudioConverter();
        IEncodingProfileEnumerator CreateConversionEncodingProfileEnumerator();
        IMediaPropertiesRetriever CreateMediaPropertiesRetriever();
        IMediaStreamComposer CreateMediaStreamComposer(ICaptureDevice captureDevice);
        IMediaBufferDevice CreateMediaBufferDevice();
    }
}
