/*
 * Exposes the user's subscription groups, a retrieving flag and a settable activation flag, and
 * answers whether a given match can be downloaded.
 */
using System.ComponentModel;
using Renmevik.Model.Presenter;
using Renmevik.Windows.Input;

namespace Renmevik.ViewModel.Organizer
{
  public interface IUserSubscriptionsViewModel : INotifyPropertyChanged
  {
    // Properties
    ISubscriptionGroup[] SubscriptionGroups { get; }    
    bool                 IsRetrieving       { get; }
    bool                 IsActivated        { get; set; }

    bool HasDownloadRightsOn(IPresenterItemMatch match);
  }
}
