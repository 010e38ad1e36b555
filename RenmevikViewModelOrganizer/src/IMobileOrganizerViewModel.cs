/*
 * Top-level contract for the mobile organizer. It exposes the browsing, navigation, playlist and
 * search modules plus the session view model, and switches between them through OrganizerMode,
 * which the IsOrganizerModeX flags mirror. Init takes the initialization parameters, optionally
 * with a default mode, and EnterDefaultOrganizerMode or EnterInitOrganizerMode select a mode. Mode
 * entry is guarded by CanEnterOrganizerMode. CreateContentContext produces a content context, and
 * LoadContentContext loads one back with a layout choice.
 */
using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    public interface IMobileOrganizerViewModel : IRefreshableViewModel, IServiceViewModel, IEditableViewModel,
       INotifyPropertyChanged
    {
        ICommand LeaveCollectionContextCommand { get; }
        ICommand EnterOrganizerModeCommand { get; }

        IMobileBrowsingViewModel BrowsingViewModel { get; }
        /// <summary>
        /// This property is typed as INavigationViewModel, not IMobileNavigationViewModel.
        /// </summary>
        INavigationViewModel NavigationViewModel { get; }
        IPlaylistListViewModel PlaylistListViewModel { get; }
        ISearchViewModel SearchViewModel { get; }
        IOrganizerSessionViewModel OrganizerSessionViewModel { get; }

        IShareItem NavigationContextShareItem { get; }
        OrganizerModeEnum OrganizerMode { get; }
        bool IsOrganizerModeBrowsing { get; }
        bool IsOrganizerModeNavigation { get; }
        bool IsOrganizerModePlaylist { get; }
        bool IsOrganizerModuleLayoutSmall { get; }
        bool IsOrganizerModuleLayoutLarge { get; }
        IPresenterContext PresenterContext { get; }
        bool MustBeInitWithNavigationByDefault { get; }
        bool CanLeaveCollectionContext { get; }
        bool CanEnterEditingMode { get; }
        bool IsFrozen { get; }
        bool ShowOrganizerHeader { get; }
        string OrganizerHeaderTitle { get; }

        void Init(OrganizerInitParams organizerInitParams);
        void Init(OrganizerInitParams organizerInitParams, OrganizerModeEnum defaultOrganizerMode);
        OrganizerModeEnum GetInitOrganizerMode();
        void EnterOrganizerMode(OrganizerModeEnum organizerMode);
        bool CanEnterOrganizerMode(OrganizerModeEnum organizerMode);
        void EnterDefaultOrganizerMode();
        void EnterInitOrganizerMode();
        void DisplayOrganizerModuleLayoutLarge();
        void EnterEditingModeAndDisplayOrganizerModuleLayoutLarge();
        void DisplayOrganizerModuleLayoutSmall(DCPReference dcpReferenceToShow);
        void LeaveCollectionContext();
        void ResetBrowsingAndNavigationContexts();
        IContentContext CreateContentContext();
        /// <summary>
        /// The bool picks the large layout when true and the small one when false.
        /// </summary>
        void LoadContentContext(IContentContext contentContext, bool organizerModuleLayoutLarge);
    }
}
