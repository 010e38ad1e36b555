/*
 * A platform factory for a core player and an audio element, each bound to a composition view,
 * plus a timeline object factory.
 */
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IPlatformBasicVideoComponentFactory
{
    ICorePlayer CreateCorePlayer(ICompositionView compositionView);
    ITimelineObjectFactory CreateTimelineObjectFactory();
    IAudioElement CreateAudioElement(ICompositionView compositionView);
}
