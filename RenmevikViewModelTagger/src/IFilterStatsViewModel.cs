using System;
using System.Collections.Generic;
using System.ComponentModel;
using Renmevik.Library.Base;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Delegate used for event raised when a document is added in the filter stats view model
    /// </summary>
    /// <param name="sender">IFilterStatsViewModel</param>
    /// <param name="document">Added presenter item document</param>
    public delegate void DocumentAddedHandler(IFilterStatsViewModel sender, IPresenterItemDocument document);

    /// <summary>
    /// Delegate used for event raised when a document is removed from the filter stats view model
    /// </summary>
    /// <param name="sender">IFilterStatsViewModel</param>
    /// <param name="document">Removed presenter item document</param>
    public delegate void DocumentRemovedHandler(IFilterStatsViewModel sender, IPresenterItemDocument document);

    /// <summary>
    /// Delegate used for event raised when a filter value is added
    /// </summary>
    /// <param name="sender">IFilterStatsViewModel</param>
    /// <param name="valueViewModel">Added filter value</param>
    public delegate void FilterValueAddedHandler(IFilterStatsViewModel sender, IFilterStatsValueViewModel valueViewModel);

    /// <summary>
    /// Delegate used for event raised when a filter value is removed
    /// </summary>
    /// <param name="sender">IFilterStatsViewModel</param>
    /// <param name="valueViewModel">Removed filter value</param>
    public delegate void FilterValueRemovedHandler(IFilterStatsViewModel sender, IFilterStatsValueViewModel valueViewModel);

    /// <summary>
    /// Delegate used for event raised when all the filter values are cleared
    /// </summary>
    /// <param name="sender">IFilterStatsViewModel</param>
    public delegate void FilterValuesClearedHandler(IFilterStatsViewModel sender);

    /// <summary>
    /// Interface for a ViewModel displaying the filters available in the soruce of data and selection in the source of data
    /// </summary>
    public interface IFilterStatsViewModel : IDisposable, INotifyPropertyChanged, IViewModelBase
    {
        #region Events
        /// <summary>
        /// Raised when a document is added through AddDocument.
        /// </summary>
        event DocumentAddedHandler DocumentAdded;

        /// <summary>
        /// Raised when a document is removed through RemoveDocument.
        /// </summary>
        event DocumentRemovedHandler DocumentRemoved;

        /// <summary>
        /// Event raised when a sector is added or a document is added after the initialization
        /// </summary>
        /// <remarks>
        /// Do not raise the event the first time when the documents are initially added by the AddDocument method
        /// </remarks>
        event SectorAddedHandler SectorAdded;

        /// <summary>
        /// Event raised when a sector is added or a document is added after the initialization
        /// </summary>
        /// <remarks>
        /// Do not raise the event the first time when the documents are initially added by the AddDocument method
        /// </remarks>
        event SectorUpdatedHandler SectorUpdated;

        /// <summary>
        /// Event raised when a sector is removed or a document is removed after the initialization
        /// </summary>
        /// <remarks>
        /// Do not raise the event the first time when the documents are added
        /// </remarks>
        event SectorRemovedHandler SectorRemoved;

        /// <summary>
        /// Event raised when a filter value is added
        /// </summary>
        event FilterValueAddedHandler FilterValueAdded;

        /// <summary>
        /// Event raised when a filter value is removed
        /// </summary>
        event FilterValueRemovedHandler FilterValueRemoved;

        /// <summary>
        /// Event raised when all the filter values are cleared
        /// </summary>
        event FilterValuesClearedHandler FilterValuesCleared;
        #endregion

        #region Properties

        /// <summary>
        /// Add a document for which keywords need to listed as filter
        /// </summary>
        /// <param name="document"></param>
        void AddDocument(IPresenterItemDocument document);
        /// <summary>
        /// The counterpart of AddDocument. Its keywords stop counting in the stats.
        /// </summary>
        void RemoveDocument(IPresenterItemDocument document);

        /// <summary>
        /// Sector add, update and remove keep the stats in step with single-sector changes. They do
        /// not replace whole documents.
        /// </summary>
        void AddSector(IPresenterItemSector sector);
        void UpdateSector(IPresenterItemSector sector);
        void RemoveSector(IPresenterItemSector sector);

        /// <summary>
        /// Set the filter display settings
        /// </summary>
        /// <param name="filterDisplaySettings"></param>
        void SetFilterDisplaySettings(FilterDisplaySettings filterDisplaySettings);

        /// <summary>
        /// Get or set a value indicating whether this Datasource filter accept to edit its settings available to the user or not
        /// </summary>
        bool CanEditFilterDisplaySettings { get; set; }

        /// <summary>
        /// Add a filter during the filtering operation based on a keyword id and a key value pair.
        /// </summary>
        /// <param name="keywordValueStatsEntryId"></param>
        void AddFilter(string keywordValueStatsEntryId);

        /// <summary>
        /// Remove a filter for the filtering operation
        /// </summary>
        /// <param name="keywordValueStatsEntryId"></param>
        void RemoveFilter(string keywordValueStatsEntryId);

        /// <summary>
        /// Set the filters to the list of keywords passed in parameter (equal to remove all the filters and add the filter one by one for each keyword)
        /// </summary>
        /// <param name="keywords"></param>
        void SetFilters(KeywordList keywords);

        /// <summary>
        /// Remove all the filters
        /// </summary>
        void RemoveAllFilters();

        /// <summary>
        /// List of all the keywordValueStatsEntryId of the filters currently applied
        /// </summary>
        List<string> Filters { get; }

        /// <summary>
        /// Get the list of the filters that are currently set as a KeywordList
        /// </summary>
        /// <returns></returns>
        KeywordList GetFilters();

        /// <summary>
        /// Map between km.id.Trim(); ==> IFilterStatsValueViewModel
        /// </summary> 
        Dictionary<string, IFilterStatsValueViewModel> ValueMap
        {
            // Keyed by the trimmed keyword id, so ids that differ only by surrounding spaces map
            // to the same value.
            get;
        }

        /// <summary>
        /// List of category such as team, currency, etc.
        /// </summary>
        List<IFilterStatsCategoryViewModel> Categories
        {
            get;
        }

        /// <summary>
        /// Get the number of categories that are visible
        /// </summary>
        int VisibleCategoriesCount
        {
            get;
        }

        /// <summary>
        /// Get the number of sectors in the original data source
        /// </summary>
        int SectorCount
        {
            get;
        }

        /// <summary>
        /// Get the full keyword stats
        /// </summary>
        KeywordStats FullStats
        {
            get;
        }

        /// <summary>
        /// Get the keyword stats for the sectors remaining after the filtering operation
        /// </summary>
        KeywordStats FilteredStats
        {
            get;
        }

        /// <summary>
        /// Return true if the DataSourceFilterViewModel has some filters, false otherwise
        /// </summary>
        bool HasFilters
        {
            get;
        }

        /// <summary>
        /// Get or set the order in which the categories need to be sorted by
        /// </summary>
        List<string> CategoryOrderList { get; set; }

        /// <summary>
        /// Get or set the overall sorting criterion which should be applied
        /// </summary>
        CategoryOrder CategoryOrder { get; set; }

        /// <summary>
        /// Get or set the overall sorting criterion which should be applied to the values
        /// </summary>
        ValueOrder ValueOrder { get; set; }

        /// <summary>
        /// Get or set a value indicating whether all the categories are expanded or not
        /// </summary>
        bool AreAllCategoriesExpanded { get; set; }

        /// <summary>
        /// Get or set a value indicating whether all the categories are expanding or not
        /// </summary>
        bool AreAllCategoriesExpanding { get; set; }

        /// <summary>
        /// Get a value indicating whether the DataSourceFilterViewModel is ready or not
        /// </summary>
        bool IsReady { get; }
        #endregion
    }
}
