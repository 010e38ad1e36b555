using System;
using System.ComponentModel;
using System.Dynamic;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Audio Annotation ViewModel
    /// </summary> 
    public interface IAudioAnnotationViewModel : IViewModelBase, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// AudioAnnotationNode used by UI to bind
        /// </summary>
        IAudioAnnotationNode AudioAnnotationNode { get; }
    }
}
