/*
 * Drives the publishing of a set of local matches to a chosen channel and collection. The wizard's
 * state is MatchesToPublish, ChannelId, CollectionId and the session context given by
 * InitPresenterContext, and each change of these raises CanPublish, which the routed
 * PublishDocumentCommand consults. A change of channel made after the session context is set
 * starts loading that channel's keyword templates; when the keyword object reports a new
 * MatchKeywordEditViewModel, the wizard re-raises TemplatedKeywordsViewModel and CanPublish.
 * Publish hands each match's document to the publisher scheduler with one keyword list, and the
 * scheduler's State and PublishingJobs changes are relayed as this object's own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Session;
using Renmevik.Windows.Input;

using LocalPIMatch = Renmevik.Model.LocalPresenter.PIMatch;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// The publisher of local matches: it is its own upload destination (a channel and a collection
  /// of it); choosing the channel loads its keyword templates, whose match keywords are added to
  /// each published document. Publish schedules every match to publish on the publisher
  /// scheduler, whose state and jobs it relays; Cancel drops them.
  /// </summary>
  public class PublisherWizardViewModel : DisposableViewModelBase, IPublisherWizardViewModel, IUploadDestinationViewModel
  {
    #region Constructor

    public PublisherWizardViewModel(IDocumentPublisherScheduler publisherScheduler)
    {
      m_publisherScheduler = Guard.ArgumentNull("Publisher scheduler", publisherScheduler);
      // The scheduler's events reach this object until DisposeDerived removes the handler.
      m_publisherScheduler.PropertyChanged += OnPublisherSchedulerPropertyChanged;
      m_channelKeywords = new ChannelTemplatedKeywordListEditViewModel();
      m_channelKeywords.PropertyChanged += OnChannelKeywordsPropertyChanged;
      // Reading PublishDocumentCommand here creates the command, and this binding routes its
      // Execute and CanExecute to the two handlers below.
      this.AddLocalCommandBinding(PublishDocumentCommand, PublishDocument_Execute, PublishDocument_CanExecute);
    }

    #endregion

    #region IPublisherWizardViewModel Members

    public IPresenterItemMatch[] MatchesToPublish
    {
      get { return m_matchesToPublish; }
      set
      {
        // The array is kept as given, not copied, so later changes to its elements change what
        // Publish sends without any notification.
        m_matchesToPublish = value;
        RaisePropertyChanged("MatchesToPublish");
        RaisePropertyChanged("CanPublish");
      }
    }

    #endregion

    #region IUploadDestinationViewModel Members

    public long ChannelId
    {
      get { return m_channelId; }
      set
      {
        // Setting the same channel again does not reload the keyword templates.
        if (m_channelId == value)
          return;
        m_channelId = value;
        RaisePropertyChanged("ChannelId");
        RaisePropertyChanged("CanPublish");
        // Templates load only for a channel change made after InitPresenterContext, which does not
        // load them itself; the returned task is not awaited, so the setter may return before
        // loading ends.
        if (m_sessionContext != null)
          _ = m_channelKeywords.BuildForPoolAsync(value);
      }
    }

    public long CollectionId
    {
      get { return m_collectionId; }
      set
      {
        m_collectionId = value;
        RaisePropertyChanged("CollectionId");
        RaisePropertyChanged("CanPublish");
      }
    }

    #endregion

    #region IBasePublisherViewModel Members

    public ICommand PublishDocumentCommand
    {
      get
      {
        if (m_publishDocumentCommand == null)
          m_publishDocumentCommand = new RoutedCommand("PublishDocumentCommand", typeof(PublisherWizardViewModel));
        return m_publishDocumentCommand;
      }
    }

    public ILoginViewModel LoginViewModel { get; set; }

    public SchedulerState State
    {
      get { return m_publisherScheduler.State; }
    }

    public IUploadDestinationViewModel UploadDestinationViewModel
    {
      get { return this; }
    }

    /// <summary>
    /// The match keywords of the destination channel's templates.
    /// </summary>
    public ITemplatedKeywordListEditViewModel TemplatedKeywordsViewModel
    {
      get { return m_channelKeywords.MatchKeywordEditViewModel; }
    }

    public ILoginSettings LoginSettings { get; set; }

    public IReadOnlyList<PublishingJobItem> PublishingJobs
    {
      get { return m_publisherScheduler.PublishingJobs; }
    }

    public IDocumentPublisherScheduler PublisherScheduler
    {
      get { return m_publisherScheduler; }
    }

    /// <summary>
    /// True with matches to publish, a destination, a signed-in session and valid keywords.
    /// </summary>
    public bool CanPublish
    {
      get
      {
        // All conditions must hold: two matches, channel 5, collection 9 and a logged-in session
        // still give false if a keyword view model exists and is not valid, while no keyword view
        // model counts as valid; ids of zero or below mean no destination.
        return m_matchesToPublish != null && m_matchesToPublish.Length > 0
          && m_channelId > 0 && m_collectionId > 0
          && m_sessionContext != null && m_sessionContext.SessionManager != null && m_sessionContext.SessionManager.IsUserLoggedIn
          && (TemplatedKeywordsViewModel == null || TemplatedKeywordsViewModel.IsValid);
      }
    }

    public void InitPresenterContext(ISessionContext presenterContext)
    {
      m_sessionContext = presenterContext;
      // The keyword editor gets the same context; the ChannelId setter starts template loads only
      // once this field is non-null.
      m_channelKeywords.InitSessionContext(presenterContext);
      RaisePropertyChanged("CanPublish");
    }

    /// <summary>
    /// Schedules each match's document (a local match's) for the destination.
    /// </summary>
    public void Publish()
    {
      // Throws rather than returning quietly, so callers must check CanPublish first; the command
      // path does so through CanExecute.
      if (!CanPublish)
        throw new InvalidOperationException("PublisherWizardViewModel: nothing to publish, or no destination");
      // The keyword list is read once, and the same list is passed for every match.
      KeywordList keywords = TemplatedKeywordsViewModel != null ? TemplatedKeywordsViewModel.Keywords : null;
      foreach (IPresenterItemMatch match in m_matchesToPublish)
      {
        // If a match is rejected here, the matches before it have already been scheduled and the
        // rest are not.
        Document document = Guard.ArgumentNullOrWrongType<LocalPIMatch>("Match", match).GetMatch();
        m_publisherScheduler.SchedulePublishingFor(document, m_collectionId, m_channelId, keywords);
      }
    }

    public void Cancel()
    {
      // Only the scheduler is cleared; the matches and destination held here stay as they are.
      m_publisherScheduler.Clear();
    }

    #endregion

    #region IMainViewModel Members

    public void Activate(bool isActive)
    {
      // No change notification is raised for IsActive.
      m_isActive = isActive;
    }

    public bool IsActive
    {
      get { return m_isActive; }
    }

    #endregion

    #region DisposableViewModelBase Members

    protected override void DisposeDerived()
    {
      // Both subscriptions made in the constructor are removed, so the scheduler and the keyword
      // editor no longer call into this object.
      m_publisherScheduler.PropertyChanged -= OnPublisherSchedulerPropertyChanged;
      m_channelKeywords.PropertyChanged -= OnChannelKeywordsPropertyChanged;
      base.DisposeDerived();
    }

    #endregion

    #region Private methods

    private void PublishDocument_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      Publish();
      // Marking the event handled stops the routed command from travelling further.
      e.Handled = true;
    }

    private void PublishDocument_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = CanPublish;
    }

    private void OnPublisherSchedulerPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only these two names are relayed; they match this class's State and PublishingJobs
      // properties, which read straight from the scheduler.
      if (BindableObject.IsProperty(sender, e, "State") || BindableObject.IsProperty(sender, e, "PublishingJobs"))
        RaisePropertyChanged(e.PropertyName);
    }

    private void OnChannelKeywordsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (BindableObject.IsProperty(sender, e, "MatchKeywordEditViewModel"))
      {
        // A new edit view model replaces the old one, so bindings must re-read it, and CanPublish
        // must be re-read because it tests its IsValid.
        RaisePropertyChanged("TemplatedKeywordsViewModel");
        RaisePropertyChanged("CanPublish");
      }
    }

    #endregion

    #region Fields
    private readonly IDocumentPublisherScheduler m_publisherScheduler;
    private readonly ChannelTemplatedKeywordListEditViewModel m_channelKeywords;
    private ISessionContext m_sessionContext;
    private IPresenterItemMatch[] m_matchesToPublish;
    private long m_channelId;
    private long m_collectionId;
    private bool m_isActive;
    private RoutedCommand m_publishDocumentCommand;
    #endregion
  }
}
