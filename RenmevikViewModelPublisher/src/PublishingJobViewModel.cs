/*
 * Exposes one publishing job to the view and lets it be resumed or cancelled. Assigning
 * PublishingJob moves the BackgroundWorkModified subscription from the old job to the new one, and
 * OnJobModified re-raises each job change under its own property name. Dispose clears the job,
 * which removes the subscription.
 */
using System;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.Library.Publishing;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// The view model of a publishing job: it relays the job's state, progress and error as
  /// property changes; Resume runs the job on a worker thread when it is not running and has not
  /// completed; Cancel asks a running job to stop.
  /// </summary>
  public class PublishingJobViewModel : BindableObject, IPublishingJobViewModel
  {
    #region Properties

    public IPublishingJob PublishingJob
    {
      get { return m_publishingJob; }
      set
      {
        if (m_publishingJob != null)
          m_publishingJob.BackgroundWorkModified -= OnJobModified;
        m_publishingJob = value;
        if (m_publishingJob != null)
          m_publishingJob.BackgroundWorkModified += OnJobModified;
        RaisePropertyChanged("PublishingJob");
        RaisePropertyChanged("State");
        RaisePropertyChanged("CanResume");
        RaisePropertyChanged("CanCancel");
      }
    }

    public BackgroundWorkerState State
    {
      // With no job the view shows the Created state, zero progress and no error.
      get { return m_publishingJob != null ? m_publishingJob.State : BackgroundWorkerState.Created; }
    }

    public double Progress
    {
      get { return m_publishingJob != null ? m_publishingJob.Progress : 0; }
    }

    public Exception Error
    {
      get { return m_publishingJob != null ? m_publishingJob.Error : null; }
    }

    public bool CanResume
    {
      // Only a job that is not alive and stopped before completing can be resumed; a completed one
      // cannot.
      get { return m_publishingJob != null && !m_publishingJob.IsAlive && m_publishingJob.State != BackgroundWorkerState.Completed; }
    }

    public bool CanCancel
    {
      get { return m_publishingJob != null && m_publishingJob.IsAlive; }
    }

    #endregion

    #region Methods

    public void Resume()
    {
      // The job is read once, so the queued Run works on the job present at entry even if
      // PublishingJob is replaced meanwhile.
      IPublishingJob job = m_publishingJob;
      if (!CanResume)
        return;
      job.Clear(false);
      // Clear(false) is called before Run is queued on the thread pool, and Resume returns without
      // waiting for the run.
      Task.Run(() => job.Run());
    }

    public void Cancel()
    {
      if (CanCancel)
        m_publishingJob.Cancel();
    }

    public void Dispose()
    {
      PublishingJob = null;
    }

    #endregion

    #region Private methods

    private void OnJobModified(IBackgroundWorker worker, string propertyName)
    {
      RaisePropertyChanged(propertyName);
      // CanResume and CanCancel are computed from the job state, so a State change also raises
      // them.
      if (propertyName == "State")
      {
        RaisePropertyChanged("CanResume");
        RaisePropertyChanged("CanCancel");
      }
    }

    #endregion

    #region Fields
    private IPublishingJob m_publishingJob;
    #endregion
  }
}
