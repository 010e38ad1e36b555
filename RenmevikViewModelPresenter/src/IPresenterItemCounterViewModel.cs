using System.ComponentModel;

using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// Counts of presenter items shown beside the navigation: the count of the current navigation
	/// path, and the count under the current filter. Counts of other paths are stored until the
	/// navigation reaches them.
	/// </summary>
	public interface IPresenterItemCounterViewModel : INotifyPropertyChanged
	{
		#region Properties

		/// <summary>
		/// The count of the current navigation path; -1 while unknown.
		/// </summary>
		long NavigationPathPresenterItemCount { get; }

		/// <summary>
		/// The count under the current filter; -1 while unknown.
		/// </summary>
		long FilterContextPresenterItemCount { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Sets the count of the current navigation path.
		/// </summary>
		void UpdateNavigationPathPresenterItemCount(NavigationPath navigationPath, long count, bool documentIsTarget);

		/// <summary>
		/// Keeps the count of a path that is not the current one, for when it becomes current.
		/// </summary>
		void StoreNavigationPathPresenterItemCount(NavigationPath navigationPath, long count, bool documentIsTarget);

		bool HasNavigationPathPresenterItemCount(NavigationPath navigationPath, bool documentIsTarget);

		/// <summary>
		/// Makes the stored count of a path the current count.
		/// </summary>
		void LoadNavigationPathPresenterItemCount(NavigationPath navigationPath, bool documentIsTarget);

		/// <summary>
		/// Sets the count under a filter on the navigation path.
		/// </summary>
		void UpdateFilterContextPresenterItemCount(NavigationPath navigationPath, FilterContext filterContext, long count, bool documentIsTarget);

		/// <summary>
		/// Hides (makes unknown) the counts shown when they are not those of the given path.
		/// </summary>
		void HideNavigationPathPresenterItemCountIfDoesNotMatch(NavigationPath navigationPath, bool documentIsTarget);

		#endregion Methods
	}
}
