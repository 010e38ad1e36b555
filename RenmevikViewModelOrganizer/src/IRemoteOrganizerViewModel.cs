/*
 * Top-level contract for the remote organizer. On top of the base organizer (browsing, search,
 * query manager, presenter context and Init), it exposes navigation, playlist and favorite match
 * modules plus the session view model. It switches between them through OrganizerMode, which four
 * IsOrganizerModeX flags mirror, one of them Favorite. CanEnterOrganizerMode guards mode entry.
 * Layout is switched through the Large and Small display methods. CreateContentContext and
 * LoadContentContext produce a content context and load it back.
 */
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.Windows.Input;
using System.ComponentModel;
using System.Windows.Input;

namespace Renmevik.ViewModel.Organizer
{
	public interface IRemoteOrganizerViewModel : IOrganizerViewModelBase, INotifyPropertyChanged
	{
		ICommand LeaveCollectionContextCommand { get; }
		ICommand EnterOrganizerModeCommand { get; }
		/// <summary>
		/// A settable SearchInContext also appears on IRemoteBrowsingViewModel and
		/// IPresenterItemListerViewModel.
		/// </summary>
		bool SearchInContext { get; set; }
		INavigationViewModel NavigationViewModel { get; }
		IPlaylistListViewModel PlaylistListViewModel { get; }
		IPresenterItemMatchListerViewModel FavoritePresenterItemMatchViewModel { get; }
		IOrganizerSessionViewModel OrganizerSessionViewModel { get; }

		IShareItem NavigationContextShareItem { get; }
		OrganizerModeEnum OrganizerMode { get; }
		bool IsOrganizerModeBrowsing { get; }
		bool IsOrganizerModeNavigation { get; }
		bool IsOrganizerModePlaylist { get; }
		bool IsOrganizerModeFavorite { get; }
		bool IsOrganizerModuleLayoutSmall { get; }
		bool IsOrganizerModuleLayoutLarge { get; }
		bool CanLeaveCollectionContext { get; }
		bool CanEnterEditingMode { get; }
		bool IsFrozen { get; }
		bool ShowOrganizerHeader { get; }
		string OrganizerHeaderTitle { get; }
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
		void LoadContentContext(IContentContext contentContext, bool organizerModuleLayoutLarge);
		/// <summary>
		/// Same as LoadContentContext, but first scopes browsing to the given channel (the whole
		/// channel when the content context is null).
		/// </summary>
		void LoadBrowsingContext(long channelId, IContentContext contentContext, bool organizerModuleLayoutLarge);
	}
}
