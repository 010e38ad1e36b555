using Renmevik.Component.MediaCore;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Creates the players of the media component.
    /// </summary>
    public interface IBasicVideoComponentFactory
    {
        IVideoComposer CreateVideoComposer(ICompositionView compositionView);
        IVideoPlayerInterfaceProvider CreateVideoDocumentPlayer(ICompositionView compositionView);
        IAudioPlayer CreateAudioPlayer(ICompositionView compositionView);
    }
}
