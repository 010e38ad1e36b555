using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Model.Session.Data;
using Renmevik.ViewModel.Session;
using Renmevik.Windows.Input;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Common surface of publisher view models: log in, choose a destination, add keywords, then
  /// publish or cancel.
  /// </summary>
  public interface IBasePublisherViewModel : IMainViewModel, ICommandBinding, INotifyPropertyChanged
  {
    #region Properties

    /// <summary>
    /// Command to accept publication of the document
    /// </summary>
    ICommand PublishDocumentCommand { get; }
    ILoginViewModel LoginViewModel { get; set; }

    SchedulerState State { get; }

    /// <summary>
    /// The view model of the upload destination selection
    /// </summary>
    IUploadDestinationViewModel UploadDestinationViewModel { get; }

    /// <summary>
    /// The view model to add keywords to the document, scene and segments
    /// </summary>
    ITemplatedKeywordListEditViewModel TemplatedKeywordsViewModel { get; }

    /// <summary>
    /// Retrieve and store Renmevik credentials
    /// </summary>
    ILoginSettings LoginSettings { get; set; }
    #endregion

    #region Methods

    /// <summary>
    /// Jobs queued in the publisher scheduler, one per document being published.
    /// </summary>
    IReadOnlyList<PublishingJobItem> PublishingJobs { get; }
    IDocumentPublisherScheduler PublisherScheduler { get; }

    /// <summary>
    /// Must be true before Publish is called.
    /// </summary>
    bool CanPublish { get; }

    /// <summary>
    /// Initialize the session context objects before using the view model.
    /// </summary>
    /// <param name="presenterContext">The new context</param>
    void InitPresenterContext(ISessionContext presenterContext);

    /// <summary>
    /// Launch publishing of the document. 
    /// </summary>
    void Publish();
    /// <summary>
    /// Cancel the document publishing job
    /// </summary>
    void Cancel();
    #endregion
  }
}
