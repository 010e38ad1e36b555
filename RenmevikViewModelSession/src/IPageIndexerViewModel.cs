using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// The page strip of a paging view model.
    /// </summary>
    public interface IPageIndexerViewModel : INotifyPropertyChanged
    {
        IPagingViewModel WrappedPagingViewModel { get; set; }
        ObservableCollection<PageIndex> PageIndexList { get; }
    }
}
