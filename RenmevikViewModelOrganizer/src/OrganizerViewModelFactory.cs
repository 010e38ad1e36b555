using System;

using Renmevik.Common;
using Renmevik.Model;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Presenter.Model;
using Renmevik.ViewModel.Organizer.Edit;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// Factory class creating the OrganiserViewModel
    /// </summary>
    public static class OrganizerViewModelFactory
    {
        /// <summary>
        /// Creates the organizer view model base (Described as a Local, Remote or Single/Multisession one).
        /// </summary>
        public static OrganizerViewModelBase CreateOrganizerViewModel(OrganizerInitParams organizerInitParams)
        {
            // Throws before the PresenterContext.IsWeb check below, so a null parameter never
            // reaches that member access.
            Guard.ArgumentNull("organizerInitParams", organizerInitParams);
            OrganizerViewModelBase organizerViewModel = null;
            // remote
            if (organizerInitParams.PresenterContext.IsWeb)
            {
                var remoteOrganizerViewModel = new RemoteOrganizerViewModel();
                organizerViewModel = remoteOrganizerViewModel;
            }
            // local
            else
            {
                var localOrganizerViewModel = new LocalOrganizerViewModel();
                organizerViewModel = localOrganizerViewModel;
            }

            return organizerViewModel;
        }

    }
}
