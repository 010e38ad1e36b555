/*
 * Declares a single clip player: a source URL with Preload, play, stop and toggle methods, and a
 * settable volume. Position, duration, error and play-stop state are read-only. Implementers must
 * be disposable and raise property change notifications.
 */
using System;
using System.ComponentModel;

namespace Renmevik.ViewModel.Media
{
    public interface IAudioPlayerViewModel : IDisposable, INotifyPropertyChanged
    {
        Uri AudioUrl { get; set; }

        String Name { get; set; }

        Int32 PlayStopState { get; }

        Boolean CanToggleAudioPlayStop { get; }

        Int64 Position { get; }

        Int64 Duration { get; }

        Double Volume { get; set; }

        Exception Error { get; }

        void Preload(Uri audioUrl);

        void Play();

        void Stop();

        void ToggleAudioPlayStop();
    }
}
