using System.Collections.ObjectModel;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// The sort orders strip of a sorting view model.
    /// </summary>
    public interface ISortingIndexerViewModel
    {
        ObservableCollection<SortingIndex> SortingIndexList { get; }
    }
}
