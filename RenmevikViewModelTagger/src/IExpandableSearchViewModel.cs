using System.ComponentModel;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Interface for a search ViewModel which can be expanded
    /// </summary>
    public interface IExpandableSearchViewModel : ISearchFilterMaskViewModel, ISearchViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Get or set a value indicating whether the search is expanded or not
        /// </summary>
        bool IsSearchExpanded { get; set; }
    }
}
