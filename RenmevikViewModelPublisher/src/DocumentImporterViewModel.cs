using System;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

using LocalPIMatch = Renmevik.Model.LocalPresenter.PIMatch;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Imports documents of the back-end into the local library: each Import makes a new local
  /// match and runs a DocumentImporter into its document; once it completed the match is saved,
  /// and the match the local cache reads from the store becomes the ImportedMatch. A match of an
  /// import that did not complete is never saved.
  /// </summary>
  public class DocumentImporterViewModel : PublishingJobViewModel, IDocumentImporterViewModel
  {
    #region Constructor

    public DocumentImporterViewModel(IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
    {
      m_localPresenterContext = Guard.ArgumentNull("Local presenter context", localPresenterContext);
      m_remoteSessionContext = Guard.ArgumentNull("Remote session context", remoteSessionContext);
      DestinationCollection = -1;
    }

    #endregion

    #region IDocumentImporterViewModel Members

    public long DestinationCollection { get; set; }

    public bool DownloadMedia { get; set; }

    public IPresenterItemMatch ImportedMatch
    {
      get { return m_importedMatch; }
      private set
      {
        m_importedMatch = value;
        RaisePropertyChanged("ImportedMatch");
      }
    }

    /// <summary>
    /// Starts importing source, unless an import is running.
    /// </summary>
    public void Import(DCPReference source)
    {
      if (PublishingJob != null && PublishingJob.IsAlive)
        throw new InvalidOperationException("DocumentImporterViewModel: an import is running");
      if (PublishingJob != null)
        PublishingJob.BackgroundWorkCompleted -= OnImportCompleted;

      // -1 is no collection, as the importers take it.
      IPresenterItemFactory factory = m_localPresenterContext.GlobalCacheManager.PresenterItemFactory;
      m_match = DestinationCollection == -1 ? factory.CreateTempMatch(true) : factory.CreateTempMatch(true, DateTimeOffset.Now, DestinationCollection);
      ImportedMatch = null;
      var importer = new DocumentImporter(m_localPresenterContext.LibrarySession)
      {
        Source = Guard.ArgumentNull("Source", source),
        Document = Guard.ArgumentNullOrWrongType<LocalPIMatch>("Match", m_match).GetMatch(),
        MediaManager = m_localPresenterContext.MediaManager,
        SessionManager = m_remoteSessionContext.SessionManager,
        DownloadMedia = DownloadMedia,
      };
      importer.BackgroundWorkCompleted += OnImportCompleted;
      PublishingJob = importer;
      Resume();
    }

    #endregion

    #region Private methods

    private void OnImportCompleted(IBackgroundWorker worker)
    {
      IPresenterItemMatch match = m_match;
      match.MediaAreLocal = DownloadMedia;
      match.UpdateDB(PresenterItemPropertyEnum.HandledSequence);
      // Cached and listed as a stored match is: read from the store, its scenes those of the
      // imported document, each with its extension (the view models of the screens).
      ImportedMatch = (IPresenterItemMatch)m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(match.ContentReference);
    }

    #endregion

    #region Fields
    private readonly IPresenterContext m_localPresenterContext;
    private readonly ISessionContext m_remoteSessionContext;
    private IPresenterItemMatch m_match;
    private IPresenterItemMatch m_importedMatch;
    #endregion
  }
}
