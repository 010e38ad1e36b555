/*
 * Contract for a disposable audio output: source Uri, autoplay and volume, play, pause and stop,
 * position and duration, and failure and end events.
 */
using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// The platform's audio output element.
    /// </summary>
    public interface IAudioElement : IDisposable
    {
        event AudioExceptionEventHandler MediaFailed;
        event AudioEventHandler MediaEnded;
        void Play();
        void Pause();
        void Stop();
        Uri Source { get; set; }
        bool AutoPlay { get; set; }
        double Volume { get; set; }
        long Position { get; }
        long Duration { get; }
    }
}
