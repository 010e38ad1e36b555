using System;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Library.Publishing;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// A publishing job as a view shows and drives it: its state, progress and error, started (or
  /// started again) with Resume and stopped with Cancel.
  /// </summary>
  public interface IPublishingJobViewModel : INotifyPropertyChanged, IDisposable
  {
    IPublishingJob PublishingJob { get; set; }
    BackgroundWorkerState State { get; }
    double Progress { get; }
    Exception Error { get; }
    bool CanResume { get; }
    bool CanCancel { get; }

    void Resume();
    void Cancel();
  }
}
