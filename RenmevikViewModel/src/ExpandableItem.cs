using Renmevik.Common;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Abstraction of an IExpandable.
	/// The item is only accessible when the state of expansion is true.
	/// </summary>
	public class ExpandableItem<T> : BindableObject, IExpandableItem<T>
	{
		#region IExpandableItem<T> implementation 

		/// <summary>
		/// Gets or sets a value indicating whether this instance is expanded.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
		/// </value>
		public bool IsExpanded
		{
			get
			{
				return m_isExpanded;
			}
			set
			{
				// Item is notified too because its visible value depends on the expansion state.
				m_isExpanded = value;
				RaisePropertyChanged("IsExpanded");
				RaisePropertyChanged("Item");
			}
		}

		/// <summary>
		/// Gets or Sets the instance of the item.
		/// </summary>
		/// <value>The item.</value>
		public T Item
		{
			get
			{
				// While collapsed, the stored item is kept but reads return default(T), null for
				// reference types.
				return m_isExpanded ? m_item : default (T);
			}
			set
			{
				m_item = value;
				// Raised even while collapsed, when readers still see default(T).
				RaisePropertyChanged("Item");
			}
		}
		#endregion
		
		#region Private attributes 
		T m_item;
		bool m_isExpanded;
		#endregion
	}

	/// <summary>
	/// Simple abstraction of an element which can be expanded.
	/// </summary>
	public class SimpleExpandableItem<T> : BindableObject, ISimpleExpandableItem<T>
	{
		#region ISimpleExpandableItem<T> Members
		/// <summary>
		/// Gets or Sets the instance of the item.
		/// </summary>
		/// <value>The item.</value>
		public T Item
		{
			get { return m_item; }
			set
			{
				m_item = value;
				RaisePropertyChanged("Item");
			}
		}
		
		#endregion
		
		#region Private attributes
		T m_item;
		#endregion
	}
}
