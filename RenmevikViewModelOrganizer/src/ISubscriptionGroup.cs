/*
 * A named, identified group of subscriptions. Its array can mix channels and collections, since
 * both derive from ISubscribedContent.
 */
using Renmevik.Windows.Input;


namespace Renmevik.ViewModel.Organizer
{
  public interface ISubscriptionGroup
  {
    string               Name          { get; }
    long                 Id            { get; }
    ISubscribedContent[] Subscriptions { get; }
  }
}
