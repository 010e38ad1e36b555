using System;
using System.ComponentModel;
using System.Dynamic;
using Renmevik.Component.Media;
using Renmevik.ViewModel.Media;
using System.Windows;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.Windows.Input;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Interactive VideoTrimmer Interface
    /// </summary>
    public interface IInteractiveVideoTrimmerViewModel : IVideoTrimmerViewModel, IMainViewModel, ICommandBinding, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// VideoPlayerViewModel
        /// </summary>
        IVideoPlayerViewModel VideoPlayerViewModel { get; }

        /// <summary>
        /// Toggle Play/Pause
        /// </summary>
        void TogglePlayPause();
    }
}
