/*
 * A subscribed collection, with its collection presenter item and the Id of its channel.
 */
using Renmevik.Model.Presenter;
using System.Web;

namespace Renmevik.ViewModel.Organizer
{
  public interface ISubscribedCollection : ISubscribedContent
  {    
    long ChannelId { get; }
    IPresenterItemCollection PresenterItemCollection { get; }
  }
}
