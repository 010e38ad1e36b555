/*
 * Members shared by subscribed channels and collections: identifier, name, logo, access and expiry
 * state, and the underlying presenter item.
 */
using Renmevik.DCPSecurityBase;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Organizer
{
  public interface ISubscribedContent
  {
    long                 Id              { get; }
    string               Name            { get; }
    string               Logo            { get; }
    // Includes Remaining Time, if licensed !
    bool                 HasExpired      { get; }
    bool                 CanAccess       { get; }
    IPresenterItem PresenterItem   { get; }
  }
}
