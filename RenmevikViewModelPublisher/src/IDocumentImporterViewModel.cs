using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Imports a document of the back-end into the local library as a new match (of
  /// DestinationCollection unless -1), with its videos when DownloadMedia; the import is the
  /// publishing job it shows and drives.
  /// </summary>
  public interface IDocumentImporterViewModel : IPublishingJobViewModel
  {
    long DestinationCollection { get; set; }
    bool DownloadMedia { get; set; }

    /// <summary>
    /// The match the last import made, once it completed.
    /// </summary>
    IPresenterItemMatch ImportedMatch { get; }

    void Import(DCPReference source);
  }
}
