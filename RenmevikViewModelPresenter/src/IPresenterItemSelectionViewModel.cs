/*
 * Defines a selection service over presenter items. Callers can query, select or deselect items by
 * reference or by index, and can ask beforehand whether a select or deselect is allowed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.Utility;

namespace Renmevik.ViewModel.Presenter
{
	public interface IPresenterItemSelectionViewModel : IItemSelectionViewModel, IServiceViewModel
	{
		#region Properties

		/// <summary>
		/// Holds the current selection as a read-only observable collection, so callers can watch
		/// it but not change it directly.
		/// </summary>
		ReadOnlyObservableCollection<IPresenterItem> SelectedPresenterItems { get; }

		/// <summary>
		/// A single selected item, exposed alongside the full collection.
		/// </summary>
		IPresenterItem SelectedPresenterItem { get; }

		#endregion Properties

		#region Presenteritem

		#region IsSelected

		bool IsPresenterItemSelected(IPresenterItem item);

		bool IsPresenterItemSelected(int index);

		#endregion IsSelected

		#region Deselect

		bool DeselectPresenterItem(IPresenterItem item);

		bool DeselectPresenterItem(int index);

		/// <summary>
		/// The list overloads act on several items in one call; like the single-item methods, they
		/// report their outcome as a bool.
		/// </summary>
		bool DeselectPresenterItems(IList<IPresenterItem> items);

		#endregion Deselect

		#region CanDeselect

		bool CanDeselectPresenterItem(IPresenterItem item);

		bool CanDeselectPresenterItem(int index);

		#endregion CanDeselect

		#region Select

		bool SelectPresenterItem(IPresenterItem item);

		bool SelectPresenterItem(int index);

		bool SelectPresenterItems(IList<IPresenterItem> items);

		#endregion Select

		#region CanSelect

		/// <summary>
		/// Each Can query pairs with the Select or Deselect overload that takes the same argument.
		/// </summary>
		bool CanSelectPresenterItem(IPresenterItem item);

		bool CanSelectPresenterItem(int index);

		#endregion CanSelect

		#endregion Presenteritem
	}
}
