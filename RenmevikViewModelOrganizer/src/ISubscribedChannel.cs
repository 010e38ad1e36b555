/*
 * A subscribed channel, adding its channel presenter item and its subscribed collections as an
 * array.
 */
using Renmevik.Model.Presenter;
using System.Web;

namespace Renmevik.ViewModel.Organizer
{
  public interface ISubscribedChannel : ISubscribedContent
  {
    IPresenterItemChannel PresenterItemChannel { get; }
    ISubscribedCollection[] SubscribedCollections { get; }    
  }
}
