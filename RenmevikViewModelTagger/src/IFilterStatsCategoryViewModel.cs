using System.Collections.Generic;
using System.ComponentModel;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Interface for a ViewModel for a filter category
    /// </summary>
    public interface IFilterStatsCategoryViewModel : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Get the Id of the category 
        /// </summary>
        string CategoryId
        {
            // The key used to identify this category, kept apart from the display Name.
            get;
        }

        /// <summary>
        /// Get the name of the category
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// Get the value indicating whether this category is visible or not after the filtering
        /// </summary>
        bool IsVisible
        {
            // Set by the filtering pass. Hidden categories stay in the Categories list.
            get;
            set;
        }

        /// <summary>
        /// Indicates if this category is expanded or not
        /// </summary>
        bool IsExpanded
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of times this category is found in the UI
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
        /// Return the ratio of this category compared to the data available in the UI
        /// </summary>
        /// <remarks>
        /// When binding this value in the UI, it will be necessary to use the multi-binding feature added in the SL4.5 and WPF4.5 framework.
        /// Beforehand, when Count is updated, the method VindVisualUpdate will be called.
        /// </remarks>
        double Ratio
        {
            get;
        }

        /// <summary>
        /// Return the parent of this IFilterStatsValueViewModel
        /// </summary>
        IFilterStatsViewModel Parent
        {
            get;
        }

        /// <summary>
        /// Return the values of this category
        /// </summary>
        List<IFilterStatsValueViewModel> Values
        {
            get;
        }
        /// <summary>
        /// The number of values in Values that are currently visible, kept separately from
        /// Values.Count.
        /// </summary>
        int VisibleValuesCount { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Reorders Values in place using the given comparer.
        /// </summary>
        void Sort(IComparer<IFilterStatsValueViewModel> comparer);

        #endregion
    }
}
