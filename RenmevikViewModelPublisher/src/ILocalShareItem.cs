using System.ComponentModel;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// A match or collection to share: setting the item asks the back-end for its share code (a
  /// link to its copy on the server), reported through Status and ShareCode.
  /// </summary>
  public interface ILocalShareItem : INotifyPropertyChanged
  {
    IPresenterItem PresenterItem { get; set; }

    State Status { get; }

    /// <summary>
    /// The link that shares the item; null until Status is HasShareCode.
    /// </summary>
    string ShareCode { get; }
  }
}
