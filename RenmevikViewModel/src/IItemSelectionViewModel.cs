using System.Collections;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// This interface allows to deselect multiple items at once, or simply to 
	/// set a hierarchy of classes to deselect all items at once.
	/// The example could be a list of tasks and to deselect all subtasks
	/// when the parent task is deselected. 
	/// The parent class could call the DeselectAll of the children classes, 
	/// as well as calling the DeselectAll either directly itself or by  
	/// setting a boolean flag (for example called deselectItem) to true so that
	/// all the children view models deselect their own items.
	/// Example:
	/// if (deselectAll == true)
	///   Deselect ();
	///   foreach(ItemSelectionViewModel itemSelectionViewModel in itemSelectionViewModelList)
	///   {
	///     itemSelectionViewModel.DeselectAll ();
	///   }
	/// </summary>
	public interface IItemSelectionViewModel : IServiceViewModel
	{
		/// <summary>
		/// Gets the select all command.
		/// </summary>
		/// <value>The select all command.</value>
		ICommand SelectAllCommand
		{
			// Commands let a view bind selection actions; CanSelectAll and CanDeselectAll state
			// when the related methods apply.
			get;
		}
		/// <summary>
		/// Gets the deselect all command.
		/// </summary>
		/// <value>The deselect all command.</value>
		ICommand DeselectAllCommand
		{
			get;
		}
		/// <summary>
		/// Gets the toggle selection command.
		/// </summary>
		/// <value>The toggle selection command.</value>
		ICommand ToggleSelectionCommand
		{
			get;
		}

		/// <summary>
		/// Determines whether [has item selected] [the specified item].
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>
		///   <c>true</c> if [has item selected] [the specified item]; otherwise, <c>false</c>.
		/// </returns>
		bool IsItemSelected(object item);

		/// <summary>
		/// Gets a value indicating whether [has item selected].
		/// </summary>
		/// <value>
		///   <c>true</c> if [has item selected]; otherwise, <c>false</c>.
		/// </value>
		bool HasItemSelected
		{
			// True when SelectedItemCount is greater than zero.
			get;
		}

		/// <summary>
		/// Gets the selected item count.
		/// </summary>
		/// <value>The selected item count.</value>
		int SelectedItemCount 
		{ 
			get; 
		}
		/// <summary>
		/// Gets a value indicating whether [is selection allowed].
		/// </summary>
		/// <value>
		///   <c>true</c> if [is selection allowed]; otherwise, <c>false</c>.
		/// </value>
		bool IsSelectionAllowed 
		{
			get; 
		}
		/// <summary>
		/// Gets a value indicating whether [is multiple selection allowed].
		/// </summary>
		/// <value>
		///   <c>true</c> if [is multiple selection allowed]; otherwise, <c>false</c>.
		/// </value>
		bool IsMultipleSelectionAllowed 
		{
			// When false, at most one item should be selected at a time and SelectedItem gives it.
			get; 
		}

		/// <summary>
		/// Gets the selected items.
		/// </summary>
		/// <value>The selected items.</value>
		ReadOnlyObservableCollection<object> SelectedItems
		{
			// A read-only view; change the selection only through the select and deselect methods.
			get;
		}

		/// <summary>
		/// Gets the selected item.
		/// </summary>
		/// <value>The selected item.</value>
		object SelectedItem
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance can select all.
		/// </summary>
		/// <value><c>true</c> if this instance can select all; otherwise, <c>false</c>.</value>
		bool CanSelectAll
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance can deselect all.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance can deselect all; otherwise, <c>false</c>.
		/// </value>
		bool CanDeselectAll
		{
			get;
		}

		/// <summary>
		/// Selects all.
		/// </summary>
		void SelectAll();

		/// <summary>
		/// Deselects all.
		/// </summary>
		void DeselectAll();

		/// <summary>
		/// Deselects the item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns><c>true</c> if the item was selected and so is now deselected; <c>false</c> otherwise.</returns>
		bool DeselectItem(object item);

		/// <summary>
		/// Deselects the items.
		/// </summary>
		/// <param name="items">The items.</param>
		/// <returns></returns>
		bool DeselectItems(IEnumerable items);

		/// <summary>
		/// Selects the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		bool SelectItem(object item);

		/// <summary>
		/// Selects the items.
		/// </summary>
		/// <param name="items">The items.</param>
		/// <returns></returns>
		bool SelectItems(IEnumerable items);
	}
}
