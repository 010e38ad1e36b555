using Renmevik.Library.Synchronization;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Session;

namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// The application's view model root: the configuration, the local and remote presenter
    /// contexts with the remote organizer, the myRenmevik subscription, the synchronization
    /// scheduler and the device activation. ApplicationViewModel implements it.
    /// </summary>
    public interface IApplicationViewModel
    {
        IApplicationConfiguration ApplicationConfiguration { get; }
        IRemoteOrganizerViewModel RemoteOrganizerViewModel { get; }
        IPresenterContext PresenterContext { get; }
        IPresenterContext RemotePresenterContext { get; }
        ImyRenmevikSubscription myRenmevikSubscription { get; }
        ISynchronizationScheduler SynchronizationScheduler { get; }
        IActivationViewModel ActivationViewModel { get; }
    }
}
