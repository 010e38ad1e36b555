using Renmevik.Library.Base;
using System.ComponentModel;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Keeps the item count of the current navigation path and of the current filter, and a store
	/// of counts already known for other navigation paths, keyed by path and document target.
	/// </summary>
	public interface IPresenterItemCounterViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Count of items under the current navigation path (0 while unknown or hidden).
		/// </summary>
		long NavigationPathPresenterItemCount { get; }
		/// <summary>
		/// Count of items that the current filter leaves under the current navigation path.
		/// </summary>
		long FilterContextPresenterItemCount { get; }

		bool HasNavigationPathPresenterItemCount(NavigationPath navigationPath, bool documentIsTarget);
		/// <summary>
		/// Shows the stored count of the path as the current navigation path count.
		/// </summary>
		void LoadNavigationPathPresenterItemCount(NavigationPath navigationPath, bool documentIsTarget);
		/// <summary>
		/// Stores the count of the path and shows it as the current navigation path count.
		/// </summary>
		void UpdateNavigationPathPresenterItemCount(NavigationPath navigationPath, long count, bool documentIsTarget);
		/// <summary>
		/// Stores the count of the path for later use without showing it.
		/// </summary>
		void StoreNavigationPathPresenterItemCount(NavigationPath navigationPath, long count, bool documentIsTarget);
		/// <summary>
		/// Hides the current navigation path count when it was not counted for this path and target.
		/// </summary>
		void HideNavigationPathPresenterItemCountIfDoesNotMatch(NavigationPath navigationPath, bool documentIsTarget);
		/// <summary>
		/// Sets the count that the filter leaves under the path.
		/// </summary>
		void UpdateFilterContextPresenterItemCount(NavigationPath navigationPath, FilterContext filterContext, long count, bool documentIsTarget);
	}
}
