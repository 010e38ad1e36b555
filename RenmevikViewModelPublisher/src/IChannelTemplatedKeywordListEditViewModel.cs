using Renmevik.Component.Session;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.Session;
using Renmevik.Model.Session.Data;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// A view model that binds a keyword list provider to it's observers, i.e. views.
  /// </summary>
  public interface IChannelTemplatedKeywordListEditViewModel
  {
    #region Proeprties
    /// <summary>
    /// The channel whose templates fill the three editors; -1 until one is loaded.
    /// </summary>
    long ChannelId { get; }
    ITemplatedKeywordListEditViewModel MatchKeywordEditViewModel { get; }
    ITemplatedKeywordListEditViewModel SceneKeywordEditViewModel { get; }
    ITemplatedKeywordListEditViewModel SegmentKeywordEditViewModel { get; }
    #endregion
  }
}
