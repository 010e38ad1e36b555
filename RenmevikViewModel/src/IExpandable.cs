using System.ComponentModel;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Represents an logical object which can be displayed in an expandable way.
	/// The client can use the IsExpanded property to be notified when the view of
	/// this element must be opened or closed. The instance of the element to expand, 
	/// accessible through the Item property, is valid only when the expandable 
	/// element is opened. Otherwise the Item must return null.
	/// </summary>
	public interface IExpandable : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets or sets a value indicating whether this instance is expanded.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is expanded; otherwise, <c>false</c>.
		/// </value>
		bool IsExpanded { get; set; }
	}

	/// <summary>
	/// This interface defines the abstraction of an IExpandable which provides an item.
	/// </summary>
	public interface IExpandableItem<T> : IExpandable
	{
		/// <summary>
		/// Gets or Sets the instance of the item.
		/// </summary>
		/// <value>The object which permits to expand the Item. The item will be only available when this object is expanded.</value>
		T Item { get; set; }
	}

	/// <summary>
	/// This interface defines the abstraction of a simple element which can be expanded.
	/// The interface do not manage the expanded sate, as the user could have the need to not mange it, or to 
	/// manage directly the visibility of the element instead of setting it as collapsed.
	/// </summary>
	public interface ISimpleExpandableItem<T>
	{
		/// <summary>
		/// Gets or Sets the instance of the item.
		/// </summary>
		/// <value>The object which permits to expand the Item.</value>
		T Item { get; set; }
	}

}
