using System.Windows.Input;

namespace Renmevik.ViewModel.Session
{
	/// <summary>
	/// Class that stores information about a visible page
	/// </summary>
	public sealed class PageIndex
	{
		/// <summary>
		/// Label to display for the page associated to this instance. It usually represents the page
		/// real index in most cases.
		/// </summary>
		public string Label { get; internal set; }

		/// <summary>
		/// Command that should be executed to select the page
		/// </summary>
		public ICommand SelectPageCommand { get; internal set; }

		/// <summary>
		/// Parameter to be used when calling the command referenced by SelectPageCommand
		/// </summary>
		public object SelectPageCommandParameter { get; internal set; }
		
		/// <summary>
		/// Indicates if the page referenced by this instance is the first page available
		/// </summary>
		public bool IsFirst { get; internal set; }

		/// <summary>
		/// Indicates if the page referenced by this instance is the last page available
		/// </summary>
		public bool IsLast { get; internal set; }
	}
}
