using System.ComponentModel;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Interface for the ViewModel of the Filter Values
    /// </summary>
    public interface IFilterStatsValueViewModel : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Return the value Id of this filter item view model
        /// </summary>
        string ValueId
        {
            // The key of this value within ValueMap.
            get;
        }

        /// <summary>
        /// Return the name of this filter item view model
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// Get the value indicating whether this value is visible or not after the filtering
        /// </summary>
        bool IsVisible
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of times this category/value is found in the UI
        /// </summary>
        /// <remarks>
        /// When setting the value, the method also call the VindVisualUpdate method of all the values
        /// </remarks>
        int Count
        {
            // Ratio is derived from Count, so setting Count also changes Ratio.
            get;
            set;
        }

        /// <summary>
        /// Return the ratio of this value compared to the data available in the UI
        /// </summary>
        double Ratio
        {
            get;
        }

        /// <summary>
        /// Return the global ratio of all the data
        /// </summary>
        double GlobalRatio
        {
            // Unlike Ratio, this is measured against all of the data rather than only what is
            // shown.
            get;
        }

        /// <summary>
        /// Return the parent of this IFilterStatsValueViewModel
        /// </summary>
        IFilterStatsCategoryViewModel Parent
        {
            get;
        }

        /// <summary>
        /// Get or set the check state of this value
        /// </summary>
        bool IsChecked
        {
            // Checking a value corresponds to applying it as a filter.
            get;
            set;
        }
        #endregion
    }
}
