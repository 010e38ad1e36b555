using System.Windows.Input;

namespace Renmevik.ViewModel.Session
{
	/// <summary>
	/// Class that stores information about one sort order offered to the user
	/// </summary>
	public sealed class SortingIndex
	{
		/// <summary>
		/// Command that should be executed to sort by this order
		/// </summary>
		public ICommand SortCommand { get; internal set; }

		/// <summary>
		/// Parameter to be used when calling the command referenced by SortCommand (the SortingContext)
		/// </summary>
		public object SortCommandParameter { get; internal set; }

		/// <summary>
		/// Indicates if this sort order is the first one of the list
		/// </summary>
		public bool IsFirst { get; internal set; }

		/// <summary>
		/// Indicates if this sort order is the last one of the list
		/// </summary>
		public bool IsLast { get; internal set; }
	}
}
