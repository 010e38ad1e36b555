using System.Collections.ObjectModel;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// This interface allows to manage an observable collection.
	/// For example, a component can maintain a list of all the windows, of all the tabs...
	/// Either by internally managing the list or for example by querying the shell/mainWindow
	/// to get the list itself.
	/// And another component can query this list and graphically present it to the user
	/// to manage it, in order to possibly close some windows, some tabs...
	/// </summary>
	public interface IItemListerViewModel : IServiceViewModel
	{
		/// <summary>
		/// Gets the item list (all the item for which this class is responsible).
		/// </summary>
		/// <value>The list of items.</value>
		ReadOnlyObservableCollection<object> ItemList
		{
			// Read-only for consumers; the owner alone adds or removes items.
			get;
		}
	}
}
