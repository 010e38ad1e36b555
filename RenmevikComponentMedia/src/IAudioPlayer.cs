/*
 * Contract for playing audio from a Uri. It offers preloading, volume and mute control, position
 * and duration readouts, a player state, and events for failure, end and state change.
 */
using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Plays an audio file (audio comments).
    /// </summary>
    public interface IAudioPlayer : IDisposable
    {
        void Preload(Uri audioUrl);
        void Play(Uri audioUrl);
        void Stop();
        double Volume { get; set; }
        bool IsMute { get; set; }
        long Position { get; }
        long Duration { get; }
        Uri AudioUrl { get; }
        AudioPlayerState AudioPlayerState { get; }
        void ToggleVolumeOnOff();
        event AudioExceptionEventHandler MediaFailed;
        event AudioEventHandler MediaEnded;
        event AudioEventHandler AudioPlayerStateChanged;
    }
}
