/*
 * One disposable object handing out a player's separate interfaces: player, settings,
 * capabilities, transport, audio playback, events, section navigation, play ranges and fullscreen.
 */
using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Hands out the interfaces of a document player.
    /// </summary>
    public interface IVideoPlayerInterfaceProvider : IDisposable
    {
        IVideoPlayer VideoPlayer { get; }
        IVideoPlayerSettings VideoPlayerSettings { get; }
        IVideoPlayerCapabilities VideoPlayerCapabilities { get; }
        IVideoPlayerTransportBasic VideoPlayerTransportBasic { get; }
        IAudioPlayback AudioPlayback { get; }
        IVideoPlayerEvents VideoPlayerEvents { get; }
        ISectionNavigation SectionNavigation { get; }
        ISectionPlayRange SectionPlayRange { get; }
        IVideoElementFullscreen VideoElementFullscreen { get; }
    }
}
