using System.ComponentModel;
using System.Windows.Input;

namespace Renmevik.ViewModel.Session
{
	/// <summary>
	/// Text search over content, with commands to clear the search alone or every filter.
	/// </summary>
	public interface ISearchViewModel : INotifyPropertyChanged
	{
		ICommand SearchCommand { get; }
		ICommand SearchInSegmentCommand { get; }
		ICommand ClearAllFilterCommand { get; }
		ICommand ClearSearchCommand { get; }

		#region Properties

		string StringToSearch { get; }

		/// <summary>
		/// CanClearAllFilter: True if you can clear any filter or any search.
		/// </summary>
		bool CanClearAllFilter { get; }
		/// <summary>
		/// Covers only the search string, unlike CanClearAllFilter.
		/// </summary>
		bool CanClearSearch { get; }

		#endregion

		#region Methods

		bool CanSearch (string stringToSearch);
		void Search(string stringToSearch);
		/// <summary>
		/// Segment search is a separate target from the default search; see SearchTargetEnum.
		/// </summary>
		bool CanSearchInSegment(string stringToSearch);
		void SearchInSegment(string stringToSearch);
		/// <summary>
		/// ClearAllFilter: clear all filters including search filter.
		/// </summary>
		void ClearAllFilter();
		void ClearSearch();

		#endregion
	}
}
