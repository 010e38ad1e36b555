/*
 * Declares a list of per-clip audio player view models, alongside an AudioCommentList and a single
 * settable IAudioPlayer. Toggling play and stop is offered as a command and as a check-and-act
 * method pair that takes the target player view model.
 */
using System;
using System.Collections.ObjectModel;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using System.Windows.Input;

namespace Renmevik.ViewModel.Media
{
    public interface IAudioPlayerListViewModel
    {
        ICommand ToggleAudioPlayStopCommand { get; }

        AudioCommentList AudioCommentList { get; set; }

        ObservableCollection<IAudioPlayerViewModel> AudioPlayerViewModelList { get; }

        IAudioPlayer AudioPlayer { get; set; }

        Boolean CanToggleAudioPlayStop(IAudioPlayerViewModel audioPlayerViewModel);

        void ToggleAudioPlayStop(IAudioPlayerViewModel audioPlayerViewModel);
    }
}
