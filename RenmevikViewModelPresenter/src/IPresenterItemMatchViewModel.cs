/*
 * Defines the view-model contract for a match item. Favorite and download actions appear both as
 * bindable commands and as direct methods, and read-only Can flags report whether each action is
 * available.
 */
using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	public interface IPresenterItemMatchViewModel : IPresenterItemViewModel, INotifyPropertyChanged, IAggregatedObject, ISystemUIHandlerClient, IExpandable
	{
		#region Properties

		#region Favorites

		/// <summary>
		/// Add, remove and toggle each have a command here and a method of the same action below.
		/// </summary>
		ICommand AddMatchFavoriteCommand { get; }
		ICommand RemoveMatchFavoriteCommand { get; }
		ICommand ToggleMatchFavoriteCommand { get; }

		#endregion Favorites

		#region Download

		ICommand DownloadMatchCommand { get; }

		#endregion Download

		IPresenterItemMatch Match { get; }
		/// <summary>
		/// Display and state flags for the match, all read-only through this contract.
		/// </summary>
		bool ShowIsPromoted { get; }
		bool IsNameRetrieved { get; }
		bool IsMatchFavorite { get; }
		/// <summary>
		/// Availability flags for the favorite, download, edit and delete actions.
		/// </summary>
		bool CanAddMatchFavorite { get; }
		bool CanRemoveMatchFavorite { get; }
		bool CanToggleMatchFavorite { get; }
		bool CanDownloadMatch { get; }
		bool CanEditMatch { get; }
		bool CanDeleteMatch { get; }
		bool IsLocked { get; }

		#endregion Properties

		#region Methods

		#region Favorites

		void AddMatchFavorite();

		void RemoveMatchFavorite();

		void ToggleMatchFavorite();

		#endregion Favorites

		#region Download

		void DownloadMatch();

		#endregion Download

		#endregion Methods
	}
}
