using Renmevik.Component.Media;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Imports video files of the device (their paths or file addresses, the Assets) as new local
  /// documents, one a file, as the MultiVideoDownloader does for addresses on the network: each
  /// file is copied into its document's media folder, then becomes its scene, with a device track
  /// and a thumbnail.
  /// </summary>
  public class MultiVideoImporter : MultiVideoDownloader
  {
    #region Constructor

    public MultiVideoImporter(IPresenterContext presenterContext, IVideoComponentFactory videoComponentFactory)
      : base(presenterContext, videoComponentFactory)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// The files to import; only allowed while no import is running.
    /// </summary>
    public string[] Assets
    {
      set { URLs = value; }
    }

    #endregion
  }
}
