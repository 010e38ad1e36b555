/*
 * Keeps keyword statistics over a set of presenter documents and derives a filtered view from
 * three inputs: checked keyword values, a color and type filter mask, and a search string. A
 * document whose segment keywords are not yet retrieved waits in a pending list until its
 * PropertyChanged reports readiness; only then is it merged into the full statistics. After any
 * change to documents, sectors or filters, the category and value view models are rebuilt from the
 * full statistics, the filtered statistics are recomputed, and then sector and section view models
 * get their expansion state and child counts. Keyword filters requested before every document is
 * ready are stored and applied once the last pending document becomes ready. Events and
 * property-change notifications are raised only after these updates finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Model.Session;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.ViewModel.Tagger
{
    public class FilterStatsViewModel : DisposableViewModelBase, IFilterStatsAndSearchViewModel
    {
        private ISessionManager m_sessionManager;

        /// <summary>
        /// Holds every added document, ready or not, with no duplicates because AddDocument throws
        /// on a repeat.
        /// </summary>
        private List<IPresenterItemDocument> m_documents;
        /// <summary>
        /// Subset of m_documents whose keywords were not yet retrieved when added; these are not in
        /// m_fullStats until document_PropertyChanged merges them.
        /// </summary>
        private List<IPresenterItemDocument> m_pendingDocuments;

        /// <summary>
        /// Holds the keyword value stats entry ids of the active keyword filters, in the order they
        /// were added and without duplicates, since AddFilter throws on a repeat.
        /// </summary>
        private List<string> m_filters;
        /// <summary>
        /// Sorted list of category view models, cleared and refilled on every
        /// UpdateCategoryViewModels call while the list instance stays the same.
        /// </summary>
        private List<IFilterStatsCategoryViewModel> m_categories;
        /// <summary>
        /// Maps a value entry id to its view model across all categories; it is rebuilt together
        /// with m_categories.
        /// </summary>
        private Dictionary<string, IFilterStatsValueViewModel> m_valueMap;

        /// <summary>
        /// Statistics over every ready document and every added sector, used as the input to every
        /// filtering pass.
        /// </summary>
        private KeywordStats m_fullStats;
        /// <summary>
        /// Null means no filter stage applied in the last UpdateFilterStats, and FilteredStats then
        /// falls back to m_fullStats; otherwise it holds the result of the last applied stage.
        /// </summary>
        private KeywordStats m_filteredStats;

        /// <summary>
        /// Records each sector's parent section at AddSector time so that RemoveSector can still
        /// find the section whose expanded-child count must drop.
        /// </summary>
        private Dictionary<IPresenterItemSector, IPresenterItemSection> m_sectorSectionMap;
        /// <summary>
        /// Keyword filters passed to SetFilters while no document was present or some were still
        /// pending; applied and reset to null when the last pending document becomes ready.
        /// </summary>
        private KeywordList m_pendingKeywords;

        private CategoryOrder m_categoryOrder;
        private ValueOrder m_valueOrder;

        /// <summary>
        /// Never null after any setter path, because null is turned into an empty string before it
        /// is stored.
        /// </summary>
        private string m_stringToSearch;
        private FilterMask m_filterMask;
        private bool m_isSearchExpanded;
        private bool m_useUndefinedColorForFiltering;
        private bool m_keepColorFilterMaskWhenSearchingString;
        private bool m_keepSearchStringWhenColorFiltering;

        /// <summary>
        /// True only while the AreAllCategoriesExpanded setter pushes its value into each category.
        /// </summary>
        private bool m_areAllCategoriesExpanding = false;
        /// <summary>
        /// Default expansion given to newly built categories that have no previously recorded
        /// state.
        /// </summary>
        private bool m_areAllCategoriesExpanded = true;
        /// <summary>
        /// Recomputed from zero in every UpdateFilterStats pass as the number of categories left
        /// visible.
        /// </summary>
        private int m_visibleCategoriesCount = 0;

        private bool m_canEditFilterDisplaySettings = false;

        /// <summary>
        /// While true, SectorCount returns -1, so bound consumers see a distinct value for the
        /// duration of a visibility pass.
        /// </summary>
        private bool m_isUpdatingSectorsVisibility = false;
        /// <summary>
        /// Category names listed here sort first, in list order; null or empty means only the base
        /// name or count comparer is used.
        /// </summary>
        private List<string> m_categoryOrderList = null;
        private bool m_keepKeywordFiltersWhenSearchingString = false;
        private bool m_keepKeywordFiltersWhenColorFiltering = false;

        /// <summary>
        /// Fills two parallel arrays in which index i of g_colorTags matches index i of
        /// g_colorFlags, with Undefined last so that dropping it only means looping to Length - 1.
        /// It also builds the two-component keyword that the ShowFavorites mask bit looks for in a
        /// sector's keyword list.
        /// </summary>
        static FilterStatsViewModel()
        {
            g_colorTags = new ColorTag[] {
                ColorTag.Red, /* 0 */
                ColorTag.Orange, /* 1 */
                ColorTag.Yellow, /* 2 */
                ColorTag.Green, /* 3 */
                ColorTag.Blue, /* 4 */
                ColorTag.Purple, /* 5 */
                ColorTag.Pink, /* 6 */
                ColorTag.BlackAndWhite, /* 7 */
                ColorTag.Undefined /* -1 */
            };

            g_colorFlags = new FilterMask[] {
                FilterMask.FilterByColor1,
                FilterMask.FilterByColor2,
                FilterMask.FilterByColor3,
                FilterMask.FilterByColor4,
                FilterMask.FilterByColor5,
                FilterMask.FilterByColor6,
                FilterMask.FilterByColor7,
                FilterMask.FilterByColor8,
                FilterMask.FilterByColorUndefined
            };

            m_favoriteKeyword = new Keyword();
            m_favoriteKeyword.Add("Rating");
            m_favoriteKeyword.Add("5");
        }

        /// <summary>
        /// The filtered statistics start null, so FilteredStats returns the full statistics until a
        /// filter stage runs.
        /// </summary>
        public FilterStatsViewModel(ISessionManager sessionManager)
        {
            m_sessionManager = sessionManager;

            m_documents = new List<IPresenterItemDocument>();
            m_pendingDocuments = new List<IPresenterItemDocument>();

            m_filters = new List<string>();
            m_categories = new List<IFilterStatsCategoryViewModel>();
            m_valueMap = new Dictionary<string, IFilterStatsValueViewModel>();

            m_fullStats = new KeywordStats();
            m_filteredStats = null;

            m_sectorSectionMap = new Dictionary<IPresenterItemSector, IPresenterItemSection>();

            m_stringToSearch = string.Empty;
            m_isSearchExpanded = false;
            m_filterMask = FilterMask.NoFilter;

            InitDefaultFilterDisplay();
        }

        /// <summary>
        /// Resets sorting, custom order and default expansion; it rebuilds nothing itself, so
        /// callers must follow with an update pass.
        /// </summary>
        private void InitDefaultFilterDisplay()
        {
            m_categoryOrder = CategoryOrder.NameAscending;
            m_valueOrder = ValueOrder.CountDescending;
            m_categoryOrderList = null;
            m_areAllCategoriesExpanded = true;
        }

        /// <summary>
        /// Detaches both handlers from each document; removal with a new delegate instance works
        /// because delegates compare equal by target and method.
        /// </summary>
        protected override void DisposeDerived()
        {
            foreach (IPresenterItemDocument document in m_documents)
            {
                ((INotifyPropertyChanged)document).PropertyChanged -= new PropertyChangedEventHandler(document_PropertyChanged);
                IPlaylistBase playlist = document as IPlaylistBase;
                if (playlist != null)
                {
                    playlist.Grown -= new PlaylistGrownHandler(Playlist_Grown);
                }
            }
            m_documents.Clear();

            base.DisposeDerived();
        }

        /// <summary>
        /// Shadows System.StringComparer inside this class; string.Compare here uses the current
        /// culture.
        /// </summary>
        private static class StringComparer
        {
            internal static int CompareStrings(string a, string b)
            {
                int retVal = string.Compare(a, b);
                return retVal;
            }
        }

        /// <summary>
        /// Orders categories by name after the same StringNormalizer.Normalize call used for search
        /// matching, so it is used with FindInsertionIndex to keep m_categories sorted as it is
        /// built.
        /// </summary>
        private class NameAscendingCategoryComparer : IComparer<IFilterStatsCategoryViewModel>
        {
            public int Compare(IFilterStatsCategoryViewModel x, IFilterStatsCategoryViewModel y)
            {
                string xName = StringNormalizer.Normalize(x.Name, true);
                string yName = StringNormalizer.Normalize(y.Name, true);
                int result = StringComparer.CompareStrings(xName, yName);
                return result;
            }
        }

        /// <summary>
        /// Puts larger counts first; equal counts compare as 0, so BinarySearch reports a match and
        /// the new item is inserted at that match's index.
        /// </summary>
        private class CountDescendingCategoryComparer : IComparer<IFilterStatsCategoryViewModel>
        {
            public int Compare(IFilterStatsCategoryViewModel x, IFilterStatsCategoryViewModel y)
            {
                int xCount = x.Count;
                int yCount = y.Count;
                if (xCount > yCount)
                {
                    return -1;
                }
                if (xCount < yCount)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Same name ordering as the category comparer, applied to values within one category.
        /// </summary>
        private class NameAscendingValueComparer : IComparer<IFilterStatsValueViewModel>
        {
            public int Compare(IFilterStatsValueViewModel x, IFilterStatsValueViewModel y)
            {
                string xName = StringNormalizer.Normalize(x.Name, true);
                string yName = StringNormalizer.Normalize(y.Name, true);
                int result = StringComparer.CompareStrings(xName, yName);
                return result;
            }
        }

        /// <summary>
        /// Used both for insertion while building and for the re-sort that UpdateFilterStats runs
        /// when value counts change.
        /// </summary>
        private class CountDescendingValueComparer : IComparer<IFilterStatsValueViewModel>
        {
            public int Compare(IFilterStatsValueViewModel x, IFilterStatsValueViewModel y)
            {
                int xCount = x.Count;
                int yCount = y.Count;
                if (xCount > yCount)
                {
                    return -1;
                }
                if (xCount < yCount)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Wraps a base comparer so that names in the custom list come first. A name missing from
        /// the list is treated as int.MaxValue, so it sorts after every listed name; when both
        /// names are missing, the base comparer decides. Example with list [Place, Weather]: Place
        /// (0) comes before Weather (1), which comes before an unlisted Mood (MaxValue), and two
        /// unlisted names fall through to name or count order.
        /// </summary>
        private class CustomOrderCategoryComparer : IComparer<IFilterStatsCategoryViewModel>
        {
            public CustomOrderCategoryComparer(List<string> categoryOrderList, IComparer<IFilterStatsCategoryViewModel> secondaryComparer)
            {
                m_categoryOrderList = categoryOrderList;
                m_secondaryComparer = secondaryComparer;
            }

            public int Compare(IFilterStatsCategoryViewModel x, IFilterStatsCategoryViewModel y)
            {
                if (m_categoryOrderList != null)
                {
                    // List.IndexOf matches the category Name exactly, using string equality, and
                    // not the CategoryId.
                    int indexx = m_categoryOrderList.IndexOf(x.Name);
                    int indexy = m_categoryOrderList.IndexOf(y.Name);
                    if (indexx >= 0 || indexy >= 0)
                    {
                        if (indexx < 0)
                        {
                            indexx = int.MaxValue;
                        }
                        if (indexy < 0)
                        {
                            indexy = int.MaxValue;
                        }
                        if (indexx < indexy)
                        {
                            return -1;
                        }
                        if (indexx > indexy)
                        {
                            return 1;
                        }
                        return 0;
                    }
                }
                return m_secondaryComparer.Compare(x, y);
            }

            private List<string> m_categoryOrderList;
            private IComparer<IFilterStatsCategoryViewModel> m_secondaryComparer;
        }

        /// <summary>
        /// Public and mutable; GetColorFlagFromColorTag and the mask stage of UpdateFilterStats
        /// both rely on the two arrays keeping equal length and matching order.
        /// </summary>
        public static ColorTag[] g_colorTags;
        public static FilterMask[] g_colorFlags;

        #region IFilterStatsViewModel implementation

        public event DocumentAddedHandler DocumentAdded;
        public event DocumentRemovedHandler DocumentRemoved;

        public event SectorAddedHandler SectorAdded;
        public event SectorUpdatedHandler SectorUpdated;
        public event SectorRemovedHandler SectorRemoved;

        public event FilterValueAddedHandler FilterValueAdded;
        public event FilterValueRemovedHandler FilterValueRemoved;
        public event FilterValuesClearedHandler FilterValuesCleared;

        /// <summary>
        /// Throws on a duplicate. A ready document goes straight into m_fullStats, while any other
        /// document is parked until document_PropertyChanged merges it. The three update calls must
        /// run in this order: categories are built from full stats, filtered stats then set their
        /// counts, and visibility reads the filtered stats. DocumentAdded is raised here only for a
        /// ready document; for a pending one it is raised later by the property-change handler.
        /// </summary>
        public void AddDocument(IPresenterItemDocument document)
        {
            if (m_documents.Contains(document))
            {
                throw new FilterStatsException("FilterStatsViewModel.AddDocument: m_documents.Contains(document)");
            }

            m_documents.Add(document);

            bool areAllSegmentKeywordsRetrieved = document.AreAllSegmentKeywordsRetrieved;
            if (areAllSegmentKeywordsRetrieved)
            {
                m_fullStats.AddDocument(document);
            }
            else
            {
                m_pendingDocuments.Add(document);
            }

            ((INotifyPropertyChanged)document).PropertyChanged += new PropertyChangedEventHandler(document_PropertyChanged);

            IPlaylistBase playlist = document as IPlaylistBase;
            if (playlist != null)
            {
                // A growing playlist triggers Playlist_Grown, which removes and re-adds the
                // document to rebuild statistics from scratch.
                playlist.Grown += new PlaylistGrownHandler(Playlist_Grown);
            }

            UpdateCategoryViewModels();
            UpdateFilterStats();
            UpdateSectorsVisibility();

            if (areAllSegmentKeywordsRetrieved)
            {
                if (DocumentAdded != null)
                {
                    DocumentAdded(this, document);
                }
            }

            base.RaisePropertyChanged("IsReady");
        }

        /// <summary>
        /// A pending document was never merged into m_fullStats, so it is only dropped from the
        /// pending list. A ready document can be removed only when it is the sole document, because
        /// full statistics are reset to empty rather than having that document subtracted. The
        /// throw happens before any state changes. DocumentRemoved is raised only in the ready
        /// case.
        /// </summary>
        public void RemoveDocument(IPresenterItemDocument document)
        {
            if (!m_documents.Contains(document))
            {
                throw new FilterStatsException("FilterStatsViewModel.RemoveDocument: !m_documents.Contains(document)");
            }

            bool isReady = false;

            if (!m_pendingDocuments.Contains(document))
            {
                if (m_documents.Count > 1)
                {
                    throw new FilterStatsException("RemoveDocument: only supported if there's one document in the list");
                }
                m_fullStats = new KeywordStats();
                isReady = true;
            }
            else
            {
                m_pendingDocuments.Remove(document);
            }

            m_documents.Remove(document);

            ((INotifyPropertyChanged)document).PropertyChanged -= new PropertyChangedEventHandler(document_PropertyChanged);

            IPlaylistBase playlist = document as IPlaylistBase;
            if (playlist != null)
            {
                playlist.Grown -= new PlaylistGrownHandler(Playlist_Grown);
            }

            UpdateCategoryViewModels();
            UpdateFilterStats();
            UpdateSectorsVisibility();

            if (isReady)
            {
                if (DocumentRemoved != null)
                {
                    DocumentRemoved(this, document);
                }
            }
        }

        /// <summary>
        /// Adds the sector to the full statistics and updates its view model incrementally instead
        /// of running a full visibility pass. Filtered stats are recomputed only when a filter is
        /// active, because otherwise the counts set by UpdateCategoryViewModels already come from
        /// full stats. A matching sector is expanded and adds one to its section's
        /// ExpandedChildrenCount, which keeps that count in step with UpdateSectorsVisibility.
        /// </summary>
        public void AddSector(IPresenterItemSector sector)
        {
            m_fullStats.AddSector(sector);
            m_sectorSectionMap[sector] = sector.ParentSection;

            UpdateCategoryViewModels();

            if (m_filteredStats != null)
            {
                UpdateFilterStats();
            }

            IPresenterItemViewModel sectorViewModel = sector.Extension as IPresenterItemViewModel;
            if (sectorViewModel != null)
            {
                // With m_filteredStats null every sector matches, which covers the case where no
                // keyword, mask or search filter is active.
                bool matchesFilter = m_filteredStats == null || m_filteredStats.FlatSectorMap.ContainsKey(sector);
                sectorViewModel.IsExpanded = matchesFilter;
                if (matchesFilter)
                {
                    IPresenterItemViewModel sectionViewModel = sector.ParentSection != null ? sector.ParentSection.Extension as IPresenterItemViewModel : null;
                    if (sectionViewModel != null)
                    {
                        sectionViewModel.ExpandedChildrenCount++;
                    }
                }
            }

            base.RaisePropertyChanged("SectorCount");

            if (SectorAdded != null)
            {
                SectorAdded(this, sector);
            }
        }

        /// <summary>
        /// Adjusts the parent section's expanded-child count only when the sector's match state
        /// flips. For example, an expanded sector that stops matching goes to IsExpanded false and
        /// decrements the count by 1, while an unchanged state leaves the count alone.
        /// </summary>
        public void UpdateSector(IPresenterItemSector sector)
        {
            m_fullStats.UpdateSector(sector);

            UpdateCategoryViewModels();

            if (m_filteredStats != null)
            {
                UpdateFilterStats();
            }

            IPresenterItemViewModel sectorViewModel = sector.Extension as IPresenterItemViewModel;
            if (sectorViewModel != null)
            {
                bool matchesFilter = m_filteredStats == null || m_filteredStats.FlatSectorMap.ContainsKey(sector);
                bool isExpanded = sectorViewModel.IsExpanded;
                if (matchesFilter != isExpanded)
                {
                    sectorViewModel.IsExpanded = matchesFilter;
                    IPresenterItemViewModel sectionViewModel = sector.ParentSection != null ? sector.ParentSection.Extension as IPresenterItemViewModel : null;
                    if (sectionViewModel != null)
                    {
                        if (matchesFilter)
                        {
                            sectionViewModel.ExpandedChildrenCount++;
                        }
                        else
                        {
                            sectionViewModel.ExpandedChildrenCount--;
                        }
                    }
                }
            }

            base.RaisePropertyChanged("SectorCount");

            if (SectorUpdated != null)
            {
                SectorUpdated(this, sector);
            }
        }

        /// <summary>
        /// The parent section comes from the map captured at AddSector, not from the sector itself.
        /// Only an expanded sector was ever counted, so only an expanded one decrements the
        /// section's ExpandedChildrenCount.
        /// </summary>
        public void RemoveSector(IPresenterItemSector sector)
        {
            m_fullStats.RemoveSector(sector);

            IPresenterItemSection parentSection = null;
            if (m_sectorSectionMap.TryGetValue(sector, out parentSection))
            {
                m_sectorSectionMap.Remove(sector);
            }

            UpdateCategoryViewModels();

            if (m_filteredStats != null)
            {
                UpdateFilterStats();
            }

            IPresenterItemViewModel sectorViewModel = sector.Extension as IPresenterItemViewModel;
            if (sectorViewModel != null)
            {
                bool isExpanded = sectorViewModel.IsExpanded;
                if (isExpanded && parentSection != null)
                {
                    IPresenterItemViewModel sectionViewModel = parentSection.Extension as IPresenterItemViewModel;
                    if (sectionViewModel != null)
                    {
                        sectionViewModel.ExpandedChildrenCount--;
                    }
                }
            }

            base.RaisePropertyChanged("SectorCount");

            if (SectorRemoved != null)
            {
                SectorRemoved(this, sector);
            }
        }

        /// <summary>
        /// Any category sorting other than OccurenceDescending falls back to name order, and any
        /// value sorting other than NameAscending falls back to count order. A null argument
        /// restores the defaults. Only UpdateFilterStats runs here, which re-sorts values when
        /// CountDescending is chosen; the new category order and custom list take effect at the
        /// next UpdateCategoryViewModels.
        /// </summary>
        public void SetFilterDisplaySettings(FilterDisplaySettings filterDisplaySettings)
        {
            if (filterDisplaySettings != null)
            {
                if (filterDisplaySettings.CategorySorting ==
                    FilterDisplaySettings.FilterSortingEnum.OccurenceDescending)
                {
                    m_categoryOrder = CategoryOrder.CountDescending;
                }
                else
                {
                    m_categoryOrder = CategoryOrder.NameAscending;
                }
                if (filterDisplaySettings.ValueSorting ==
                    FilterDisplaySettings.FilterSortingEnum.NameAscending)
                {
                    m_valueOrder = ValueOrder.NameAscending;
                }
                else
                {
                    m_valueOrder = ValueOrder.CountDescending;
                }

                m_categoryOrderList = filterDisplaySettings.FilterOrderInfoList;

                // Categories default to expanded unless the ShowCollapsed bit is set in
                // FilterDisplayOptions.
                m_areAllCategoriesExpanded =
                    !((int)FilterDisplaySettings.FilterDisplayOptionsEnum.ShowCollapsed ==
                    (int)(filterDisplaySettings.FilterDisplayOptions & FilterDisplaySettings.FilterDisplayOptionsEnum.ShowCollapsed));
            }
            else
            {
                InitDefaultFilterDisplay();
            }

            UpdateFilterStats();
        }

        public bool CanEditFilterDisplaySettings
        {
            get
            {
                return m_canEditFilterDisplaySettings;
            }
            set
            {
                if (m_canEditFilterDisplaySettings != value)
                {
                    m_canEditFilterDisplaySettings = value;
                    base.RaisePropertyChanged("CanEditFilterDisplaySettings");
                }
            }
        }

        /// <summary>
        /// Throws when the id is already active. AddFilter leaves the value's IsChecked as it is;
        /// SetFiltersPrivate sets it before calling here. FilterValueAdded fires only when the id
        /// belongs to a value currently in m_valueMap.
        /// </summary>
        public void AddFilter(string keywordValueStatsEntryId)
        {
            if (m_filters.Contains(keywordValueStatsEntryId))
            {
                throw new FilterStatsException("AddFilter: m_filters.Contains(keywordValueStatsEntryId)");
            }

            m_filters.Add(keywordValueStatsEntryId);

            UpdateFilterStats();
            UpdateSectorsVisibility();

            if (FilterValueAdded != null)
            {
                IFilterStatsValueViewModel filterStatsValueViewModel = null;
                if (m_valueMap.TryGetValue(keywordValueStatsEntryId, out filterStatsValueViewModel))
                {
                    FilterValueAdded(this, filterStatsValueViewModel);
                }
            }

            base.RaisePropertyChanged("CanClearAllFilter");
            base.RaisePropertyChanged("VisibleCategoriesCount");
        }

        /// <summary>
        /// Throws when the id is not active. FilterValueRemoved is raised even when the id has no
        /// view model, in which case the handler receives null.
        /// </summary>
        public void RemoveFilter(string keywordValueStatsEntryId)
        {
            if (!m_filters.Contains(keywordValueStatsEntryId))
            {
                throw new FilterStatsException("RemoveFilter: !m_filters.Contains(keywordValueStatsEntryId)");
            }

            m_filters.Remove(keywordValueStatsEntryId);

            UpdateFilterStats();
            UpdateSectorsVisibility();

            if (FilterValueRemoved != null)
            {
                IFilterStatsValueViewModel filterValue = null;
                m_valueMap.TryGetValue(keywordValueStatsEntryId, out filterValue);
                FilterValueRemoved(this, filterValue);
            }

            base.RaisePropertyChanged("CanClearAllFilter");
            base.RaisePropertyChanged("VisibleCategoriesCount");
        }

        /// <summary>
        /// Clears the current keyword filters without any notification or recompute, then applies
        /// the new ones only if at least one document exists and none is pending. Otherwise the
        /// list is stored and applied by document_PropertyChanged, so a later SetFilters call
        /// before readiness replaces the stored list.
        /// </summary>
        public void SetFilters(KeywordList keywords)
        {
            RemoveAllFiltersPrivate();

            if (m_documents.Count > 0 && m_pendingDocuments.Count == 0)
            {
                SetFiltersPrivate(keywords);
            }
            else
            {
                m_pendingKeywords = keywords;
            }
        }

        /// <summary>
        /// Drops only keyword filters; the search string and filter mask stay in place and are
        /// reapplied by the UpdateFilterStats call.
        /// </summary>
        public void RemoveAllFilters()
        {
            RemoveAllFiltersPrivate();
            UpdateFilterStats();
            UpdateSectorsVisibility();

            if (FilterValuesCleared != null)
            {
                FilterValuesCleared(this);
            }

            base.RaisePropertyChanged("CanClearAllFilter");
            base.RaisePropertyChanged("VisibleCategoriesCount");
        }

        public List<IFilterStatsCategoryViewModel> Categories
        {
            get
            {
                return m_categories;
            }
        }

        public int VisibleCategoriesCount
        {
            get
            {
                return m_visibleCategoriesCount;
            }
        }

        public Dictionary<string, IFilterStatsValueViewModel> ValueMap
        {
            get
            {
                return m_valueMap;
            }
        }

        /// <summary>
        /// Returns -1 during a visibility pass, raised as a change before and after that pass.
        /// Before every document is ready it estimates the count from each document's own totals:
        /// segment count for a match, total items cast to int for a smart playlist, and sector
        /// count for a static playlist, with other document types adding nothing. Once ready, it
        /// reports the filtered statistics, which are the full statistics when no filter is active.
        /// </summary>
        public int SectorCount
        {
            get
            {
                if (m_isUpdatingSectorsVisibility)
                {
                    return -1;
                }

                if (!IsReady)
                {
                    /* 
                     * Count the number of sectors contained in all pending documents.
                     * This is necessary when displaying search results before all
                     * segment keywords have been retrieved.
                     */
                    int sectorCount = 0;
                    for (int k = 0; k < m_documents.Count; k++)
                    {
                        IPresenterItemMatch match = m_documents[k] as IPresenterItemMatch;
                        ISmartPlaylist smartPlaylist = m_documents[k] as ISmartPlaylist;
                        IStaticPlaylist staticPlaylist = m_documents[k] as IStaticPlaylist;
                        if (match != null)
                        {
                            sectorCount += match.SegmentCount;
                        }
                        else if (smartPlaylist != null)
                        {
                            sectorCount += (int)smartPlaylist.TotalItemsCount;
                        }
                        else if (staticPlaylist != null)
                        {
                            sectorCount += staticPlaylist.SectorCount;
                        }
                    }
                    return sectorCount;
                }

                int filteredSectorCount = this.FilteredStats.SectorCount;
                return filteredSectorCount;
            }
        }

        public List<string> Filters
        {
            get
            {
                return m_filters;
            }
        }

        /// <summary>
        /// Rebuilds keyword objects from the active ids in the order they were added; the result
        /// can be passed back to SetFilters.
        /// </summary>
        public KeywordList GetFilters()
        {
            KeywordList filters = new KeywordList();
            for (int i = 0; i < m_filters.Count; i++)
            {
                string keywordValueStatsEntryId = m_filters[i];
                Keyword keyword = KeywordStats.GetKeyword(keywordValueStatsEntryId);
                filters.Add(keyword);
            }
            return filters;
        }

        public KeywordStats FullStats
        {
            get
            {
                return m_fullStats;
            }
        }

        /// <summary>
        /// Never returns null, since m_fullStats is set in the constructor and only ever replaced
        /// by a new instance.
        /// </summary>
        public KeywordStats FilteredStats
        {
            get
            {
                if (m_filteredStats == null)
                {
                    return m_fullStats;
                }
                return m_filteredStats;
            }
        }

        /// <summary>
        /// True when any keyword, mask or search stage produced filtered statistics in the last
        /// update, not only when keyword filters exist.
        /// </summary>
        public bool HasFilters
        {
            get
            {
                return m_filteredStats != null;
            }
        }

        public List<string> CategoryOrderList
        {
            get
            {
                return m_categoryOrderList;
            }
            set
            {
                m_categoryOrderList = value;
            }
        }

        public CategoryOrder CategoryOrder
        {
            get
            {
                return m_categoryOrder;
            }
            set
            {
                throw new NotImplementedException("TODO: Implement category reordering and notifications");
            }
        }

        public ValueOrder ValueOrder
        {
            get
            {
                return m_valueOrder;
            }
            set
            {
                throw new NotImplementedException("TODO: Implement value reordering and notifications");
            }
        }

        /// <summary>
        /// False with no documents. Null entries are skipped, and the result is true only when
        /// every non-null document has retrieved its segment keywords.
        /// </summary>
        public bool IsReady
        {
            get
            {
                if (m_documents.Count == 0)
                {
                    /* A document must have been added */
                    return false;
                }

                int readyDocumentsCount = 0;
                int documentsCount = 0;
                for (int i = 0; i < m_documents.Count; i++)
                {
                    IPresenterItemDocument document = m_documents[i];
                    if (document != null)
                    {
                        documentsCount++;
                        if (document.AreAllSegmentKeywordsRetrieved)
                        {
                            readyDocumentsCount++;
                        }
                    }
                }

                bool areAllDocumentsReady = readyDocumentsCount == documentsCount && documentsCount > 0;

                return areAllDocumentsReady;
            }
        }

        #endregion

        #region IFilterStatsAndSearchViewModel implementation

        public bool IsSearchExpanded
        {
            get
            {
                return m_isSearchExpanded;
            }
            set
            {
                if (value == m_isSearchExpanded)
                {
                    return;
                }

                m_isSearchExpanded = value;
                base.RaisePropertyChanged("IsSearchExpanded");
            }
        }

        /// <summary>
        /// Requires at least two distinct color tags in the full statistics, counting Undefined
        /// only when it is used for filtering. Example: tags {Red, Undefined} with
        /// UseUndefinedColorForFiltering false gives 2 - 1 = 1, so the result is false.
        /// </summary>
        public bool HasColorFiltering
        {
            get
            {
                int colorCount = m_fullStats.ColorTagMap.Keys.Count;
                if (!this.UseUndefinedColorForFiltering)
                {
                    if (m_fullStats.ColorTagMap.ContainsKey(ColorTag.Undefined))
                    {
                        colorCount--;
                    }
                }
                if (colorCount < 2)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// These option setters only store the flag and notify; nothing is recomputed until the
        /// next search, mask or filter change calls UpdateFilterStats.
        /// </summary>
        public bool KeepColorFilterMaskWhenSearchingString
        {
            get
            {
                return m_keepColorFilterMaskWhenSearchingString;
            }
            set
            {
                m_keepColorFilterMaskWhenSearchingString = value;
                base.RaisePropertyChanged("KeepColorFilterMaskWhenSearchingString");
            }
        }

        public bool KeepSearchStringWhenColorFiltering
        {
            get
            {
                return m_keepSearchStringWhenColorFiltering;
            }
            set
            {
                m_keepSearchStringWhenColorFiltering = value;
                base.RaisePropertyChanged("KeepSearchStringWhenColorFiltering");
            }
        }

        public bool KeepKeywordFiltersWhenSearchingString
        {
            get
            {
                return m_keepKeywordFiltersWhenSearchingString;
            }
            set
            {
                m_keepKeywordFiltersWhenSearchingString = value;
                base.RaisePropertyChanged("KeepKeywordFiltersWhenSearchingString");
            }
        }

        public bool KeepKeywordFiltersWhenColorFiltering
        {
            get
            {
                return m_keepKeywordFiltersWhenColorFiltering;
            }
            set
            {
                m_keepKeywordFiltersWhenColorFiltering = value;
                base.RaisePropertyChanged("KeepKeywordFiltersWhenColorFiltering");
            }
        }

        public bool UseUndefinedColorForFiltering
        {
            get
            {
                return m_useUndefinedColorForFiltering;
            }
            set
            {
                m_useUndefinedColorForFiltering = value;
                base.RaisePropertyChanged("UseUndefinedColorForFiltering");
            }
        }

        public FilterMask FilterMask
        {
            get
            {
                return m_filterMask;
            }
        }

        /// <summary>
        /// Unless the search string is to be kept, null is passed, which the private method turns
        /// into an empty string and so clears the search.
        /// </summary>
        public void SetFilterMask(FilterMask filterMask)
        {
            if (this.KeepSearchStringWhenColorFiltering)
            {
                SetSearchStringAndFilterMaskPrivate(this.StringToSearch, filterMask, this.KeepKeywordFiltersWhenColorFiltering);
            }
            else
            {
                SetSearchStringAndFilterMaskPrivate(null, filterMask, this.KeepKeywordFiltersWhenColorFiltering);
            }
        }

        /// <summary>
        /// Keyword filters survive only when both keep flags are set, since this call changes the
        /// search and the mask together.
        /// </summary>
        public void SetSearchStringAndFilterMask(string stringToSearch, FilterMask filterMask)
        {
            bool keepKeywordFilters = this.KeepKeywordFiltersWhenSearchingString && this.KeepKeywordFiltersWhenColorFiltering;

            SetSearchStringAndFilterMaskPrivate(stringToSearch, filterMask, keepKeywordFilters);
        }

        /// <summary>
        /// Passes true so that the keywords just set by SetFilters are not removed again by the
        /// search and mask step.
        /// </summary>
        public void SetFiltersAndSearchStringAndFilterMask(KeywordList keywords, string stringToSearch, FilterMask filterMask)
        {
            SetFilters(keywords);

            SetSearchStringAndFilterMaskPrivate(stringToSearch, filterMask, true);
        }

        /// <summary>
        /// Clears keyword filters, search string and mask together; it matches ClearSearch.
        /// </summary>
        public void ClearFiltersAndSearchStringAndFilterMask()
        {
            SetSearchStringAndFilterMaskPrivate(string.Empty, FilterMask.NoFilter, false);
        }

        public ICommand SearchCommand
        {
            get
            {
                return PresenterCommands.SearchCommand;
            }
        }

        public ICommand SearchInSegmentCommand
        {
            get
            {
                return PresenterCommands.SearchInSegmentCommand;
            }
        }

        public ICommand ClearAllFilterCommand
        {
            get
            {
                return PresenterCommands.ClearAllFilterCommand;
            }
        }

        public ICommand ClearSearchCommand
        {
            get
            {
                return PresenterCommands.ClearSearchCommand;
            }
        }

        public string StringToSearch
        {
            get
            {
                return m_stringToSearch;
            }
        }

        /// <summary>
        /// Any one of the three filter inputs being active is enough.
        /// </summary>
        public bool CanClearAllFilter
        {
            get
            {
                return m_filters.Count > 0 || !string.IsNullOrEmpty(m_stringToSearch) || m_filterMask != FilterMask.NoFilter;
            }
        }

        public bool CanClearSearch
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Also sets the default used for categories built later that have no recorded state.
        /// AreAllCategoriesExpanding reads true for the whole loop, so category-side handlers can
        /// see that the change is a bulk one.
        /// </summary>
        public bool AreAllCategoriesExpanded
        {
            get
            {
                return m_areAllCategoriesExpanded;
            }
            set
            {
                m_areAllCategoriesExpanded = value;

                this.AreAllCategoriesExpanding = true;
                for (int i = 0; i < m_categories.Count; i++)
                {
                    IFilterStatsCategoryViewModel category = m_categories[i];
                    category.IsExpanded = m_areAllCategoriesExpanded;
                }
                this.AreAllCategoriesExpanding = false;

                base.RaisePropertyChanged("AreAllCategoriesExpanded");
            }
        }

        public bool AreAllCategoriesExpanding
        {
            get
            {
                return m_areAllCategoriesExpanding;
            }
            set
            {
                m_areAllCategoriesExpanding = value;
                base.RaisePropertyChanged("AreAllCategoriesExpanding");
            }
        }

        public bool CanSearch(string stringToSearch)
        {
            return true;
        }

        /// <summary>
        /// When the mask is kept, the result keeps the current color bits and other bits, drops
        /// ShowFavorites, and then adds back the non-color bits carried by FilterMask.NoFilter.
        /// Otherwise the mask resets to NoFilter. Keyword filters are kept or dropped according to
        /// KeepKeywordFiltersWhenSearchingString.
        /// </summary>
        public void Search(string stringToSearch)
        {
            if (this.KeepColorFilterMaskWhenSearchingString)
            {
                FilterMask filterMask = m_filterMask;
                // Clear the favorite filter
                filterMask &= ~FilterMask.ShowFavorites;
                // Set every non-color filter of the default mask
                FilterMask nonColorFilters = ~(FilterMask.FilterByColor1 | FilterMask.FilterByColor2 | FilterMask.FilterByColor3 | FilterMask.FilterByColor4
                    | FilterMask.FilterByColor5 | FilterMask.FilterByColor6 | FilterMask.FilterByColor7 | FilterMask.FilterByColor8 | FilterMask.FilterByColorUndefined);
                // Restricts the complement to bits that NoFilter itself has, so no flag outside
                // NoFilter is switched on.
                nonColorFilters &= FilterMask.NoFilter;
                filterMask |= nonColorFilters;
                SetSearchStringAndFilterMaskPrivate(stringToSearch, filterMask, this.KeepKeywordFiltersWhenSearchingString);
            }
            else
            {
                SetSearchStringAndFilterMaskPrivate(stringToSearch, FilterMask.NoFilter, this.KeepKeywordFiltersWhenSearchingString);
            }
        }

        public bool CanSearchInSegment(string stringToSearch)
        {
            return false;
        }

        public void SearchInSegment(string stringToSearch)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes keyword filters only and leaves the search string and mask active, the same as
        /// RemoveAllFilters.
        /// </summary>
        public void ClearAllFilter()
        {
            RemoveAllFiltersPrivate();
            UpdateFilterStats();
            UpdateSectorsVisibility();

            if (FilterValuesCleared != null)
            {
                FilterValuesCleared(this);
            }

            base.RaisePropertyChanged("CanClearAllFilter");
            base.RaisePropertyChanged("VisibleCategoriesCount");
        }

        /// <summary>
        /// Drops keyword filters and the mask as well as the search string.
        /// </summary>
        public void ClearSearch()
        {
            SetSearchStringAndFilterMaskPrivate(string.Empty, FilterMask.NoFilter, false);
        }

        #endregion // IFilterStatsAndSearchViewModel implementation

        #region private members

        /// <summary>
        /// Walks every sector of every section of every document. A sector is expanded exactly when
        /// it is in the filtered statistics, or always when no filter is active. Sectors without a
        /// view model are neither changed nor counted. Each section's ExpandedChildrenCount is
        /// overwritten with the recount, which resynchronises the incremental adjustments made by
        /// AddSector, UpdateSector and RemoveSector.
        /// </summary>
        private void UpdateSectorsVisibility()
        {
            m_isUpdatingSectorsVisibility = true;
            base.RaisePropertyChanged("SectorCount");

            Dictionary<IPresenterItemSector, int> flatSectorMap = this.FilteredStats.FlatSectorMap;

            for (int iDoc = 0; iDoc < m_documents.Count; iDoc++)
            {
                IPresenterItemDocument document = m_documents[iDoc];
                for (int iSection = 0; iSection < document.SectionList.Count; iSection++)
                {
                    int expandedChildrenCount = 0;
                    IPresenterItemSection section = document.SectionList[iSection];
                    int sectorsCount = section.SectorList.Count;
                    for (int iSector = 0; iSector < sectorsCount; iSector++)
                    {
                        IPresenterItemSector sector = section.SectorList[iSector];
                        IPresenterItemViewModel sectorViewModel = sector.Extension as IPresenterItemViewModel;
                        if (sectorViewModel != null)
                        {
                            bool matchesFilter = m_filteredStats == null || flatSectorMap.ContainsKey(sector);
                            bool isExpanded = sectorViewModel.IsExpanded;
                            if (matchesFilter != isExpanded)
                            {
                                // IsExpanded is written only when it differs from the wanted
                                // state.
                                sectorViewModel.IsExpanded = matchesFilter;
                            }
                            if (matchesFilter)
                            {
                                expandedChildrenCount++;
                            }
                        }
                    }
                    IPresenterItemViewModel sectionViewModel = section.Extension as IPresenterItemViewModel;
                    /* Force the final update of sectionViewModel.ExpandedChildrenCount in all cases. */
                    if (sectionViewModel != null)
                    {
                        sectionViewModel.ExpandedChildrenCount = expandedChildrenCount;
                    }
                }
            }

            m_isUpdatingSectorsVisibility = false;
            base.RaisePropertyChanged("SectorCount");
        }

        /// <summary>
        /// Runs three stages in turn, each narrowing the previous result: keyword filters, then the
        /// mask, then the search string. It ends by updating each category's and value's count and
        /// visibility from the result. For example, filters Place/Home, Place/Office and
        /// Weather/Rain give the union of the Home and Office sectors, intersected with the Rain
        /// sectors. m_filteredStats stays null only when no stage applies.
        /// </summary>
        private void UpdateFilterStats()
        {
            m_visibleCategoriesCount = 0;
            KeywordStats filteredStats = m_fullStats;
            m_filteredStats = null;

            // Always true here, so temporary sectors pass both the mask and the search stages.
            bool isAnyFilterCategoryVisible = true;

            /*
             * Apply the filters making sure that multiple values inside the same category 
             * are shown by ORing the values inside a category and by ANDing the categories.
             */

            /* Create stats for each category represented by the ORing of the values' stats within the category */
            Dictionary<string, KeywordStats> categoryIdToStats = new Dictionary<string, KeywordStats>();
            for (int k = 0; k < m_filters.Count; k++)
            {
                string keywordValueStatsEntryId = m_filters[k];
                string categoryId = null;
                string valueId = null;
                KeywordStats.CreateCategoryIdAndValue(keywordValueStatsEntryId, out categoryId, out valueId);

                KeywordStats categoryStats = null;
                if (!categoryIdToStats.TryGetValue(categoryId, out categoryStats))
                {
                    categoryStats = new KeywordStats();
                    categoryIdToStats.Add(categoryId, categoryStats);
                }

                // Builds statistics for a single value from full stats; values in one category are
                // merged into that category's entry.
                KeywordStats valueStats = m_fullStats.CreateKeywordStats(keywordValueStatsEntryId);
                categoryStats.MergeKeywordStats(valueStats);
            }

            /* We create the ANDing of the multiple category stats */
            if (categoryIdToStats.Keys.Count > 0)
            {
                filteredStats = null;
                foreach (KeyValuePair<string, KeywordStats> categoryIdToStatsPair in categoryIdToStats)
                {
                    KeywordStats categoryStats = categoryIdToStatsPair.Value;

                    if (filteredStats == null)
                    {
                        filteredStats = categoryStats;
                    }
                    else
                    {
                        filteredStats = KeywordStats.CreateCommonSectorsKeywordStats(filteredStats, categoryStats);
                    }

                    // Assigned on each pass, so it ends holding the intersection over all
                    // categories.
                    m_filteredStats = filteredStats;
                }
            }

            // Starts from full stats when no keyword filters exist. A sector passes only if the
            // mask has FilterByStillShots and the sector has zero duration, or has FilterByEvents
            // and a nonzero duration. If neither bit is set, only temporary sectors survive.
            if (m_filterMask != FilterMask.NoFilter)
            {
                KeywordStats maskedFilteredStats = new KeywordStats();
                foreach (KeyValuePair<IPresenterItemSector, int> flatSectorMapItem in filteredStats.FlatSectorMap)
                {
                    IPresenterItemSector sector = flatSectorMapItem.Key;
                    bool matchesFilterMask = false;
                    if ((m_filterMask & FilterMask.FilterByStillShots) != 0)
                    {
                        if (!sector.IsDurationNotZero)
                        {
                            matchesFilterMask = true;
                        }
                    }
                    if ((m_filterMask & FilterMask.FilterByEvents) != 0)
                    {
                        if (sector.IsDurationNotZero)
                        {
                            matchesFilterMask = true;
                        }
                    }
                    if (matchesFilterMask)
                    {
                        if ((m_filterMask & FilterMask.ShowFavorites) != 0)
                        {
                            // A sector with no keyword list fails; otherwise its list must contain
                            // the static rating keyword.
                            matchesFilterMask = !sector.IsKeywordListNull && sector.KeywordList.Contains(m_favoriteKeyword);
                        }
                    }
                    if (matchesFilterMask)
                    {
                        if ((m_filterMask & FilterMask.FilterByComments) != 0)
                        {
                            // Sectors that are not IAnnotatableItem are not affected by the
                            // comments bit.
                            IAnnotatableItem annotatableItem = sector as IAnnotatableItem;
                            if (annotatableItem != null)
                            {
                                int annotationsCount = annotatableItem.AnnotationCount;
                                matchesFilterMask = annotationsCount > 0;
                            }
                        }
                    }
                    if (matchesFilterMask)
                    {
                        // Only segments are tested against color bits; other sector types keep the
                        // result of the earlier checks. Example: with only FilterByColor3 set, a
                        // Yellow segment sits at index 2 of g_colorTags, g_colorFlags[2] is
                        // FilterByColor3, so it matches; a Red segment finds no set flag and
                        // fails.
                        if (sector is IPresenterItemSegment)
                        {
                            bool matchesColorFilterMask = false;
                            IPresenterItemSegment segment = sector as IPresenterItemSegment;
                            ColorTag segmentTag = segment.Color;
                            if (segmentTag == ColorTag.Undefined && !this.UseUndefinedColorForFiltering)
                            {
                                /* The Undefined color is only filtered if the
                                 * UseUndefinedColorForFiltering setting is true.
                                 */
                                matchesColorFilterMask = true;
                            }
                            else
                            {
                                // With Undefined in use the loop reaches index 8, whose flag is
                                // FilterByColorUndefined; otherwise Undefined segments were
                                // already accepted above.
                                int colorTagsCount = (this.UseUndefinedColorForFiltering) ? g_colorTags.Length : (g_colorTags.Length - 1);
                                for (int iTag = 0; iTag < colorTagsCount; iTag++)
                                {
                                    FilterMask filterMaskFlag = g_colorFlags[iTag];
                                    if ((m_filterMask & filterMaskFlag) != 0)
                                    {
                                        if (segmentTag == g_colorTags[iTag])
                                        {
                                            matchesColorFilterMask = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            matchesFilterMask = matchesColorFilterMask;
                        }
                    }

                    if (isAnyFilterCategoryVisible)
                    {
                        if (sector.IsTemporary)
                        {
                            /* Always show temporary segment to allow edition */
                            matchesFilterMask = true;
                        }
                    }

                    if (matchesFilterMask)
                    {
                        maskedFilteredStats.AddSector(sector);
                    }
                }
                filteredStats = maskedFilteredStats;
                m_filteredStats = filteredStats;
            }

            /* Filter according to search string */
            string stringToSearch = StringNormalizer.Normalize(m_stringToSearch, true);
            // Once every document is ready, the search narrows the previous stage's sectors.
            // Before that, it scans every sector of every document directly and so ignores the
            // keyword and mask stages. Pending documents are absent from m_fullStats, so this scan
            // is how their sectors can still be searched.
            if (!string.IsNullOrEmpty(stringToSearch))
            {
                KeywordStats searchStats = new KeywordStats();
                if (this.IsReady)
                {
                    foreach (KeyValuePair<IPresenterItemSector, int> flatSectorMapItem in filteredStats.FlatSectorMap)
                    {
                        IPresenterItemSector sector = flatSectorMapItem.Key;
                        /* Always show temporary segment to allow edition */
                        if ((isAnyFilterCategoryVisible && sector.IsTemporary) || IsSectorMatchingSearchString(sector, stringToSearch))
                        {
                            searchStats.AddSector(sector);
                        }
                    }
                }
                else
                {
                    for (int iDoc = 0; iDoc < m_documents.Count; iDoc++)
                    {
                        IPresenterItemDocument document = m_documents[iDoc];
                        for (int iSection = 0; iSection < document.SectionList.Count; iSection++)
                        {
                            IPresenterItemSection section = document.SectionList[iSection];
                            for (int iSector = 0; iSector < section.SectorList.Count; iSector++)
                            {
                                IPresenterItemSector sector = section.SectorList[iSector];
                                /* Always show temporary segment to allow edition */
                                if ((isAnyFilterCategoryVisible && sector.IsTemporary) || IsSectorMatchingSearchString(sector, stringToSearch))
                                {
                                    searchStats.AddSector(sector);
                                }
                            }
                        }
                    }
                }
                filteredStats = searchStats;
                m_filteredStats = filteredStats;
            }

            /* 
             * Update each category's visibility and count
             */
            for (int k = 0; k < m_categories.Count; k++)
            {
                IFilterStatsCategoryViewModel category = m_categories[k];
                string categoryId = category.CategoryId;
                KeywordCategoryStatsEntry categoryEntry;
                if (filteredStats.CategoryMap.TryGetValue(categoryId, out categoryEntry))
                {
                    category.Count = categoryEntry.SectorCount;
                    category.IsVisible = category.Count > 0;
                }
                else
                {
                    category.Count = 0;
                    category.IsVisible = false;
                }

                /* 
                 * Update each value's visibility and count
                 */
                bool hasCheckedValue = false;
                bool hasUncheckedValueWithSectors = false;
                int categoryVisibleValuesCount = 0;
                for (int i = 0; i < category.Values.Count; i++)
                {
                    IFilterStatsValueViewModel valueViewModel = category.Values[i];
                    string valueId = valueViewModel.ValueId;
                    KeywordValueStatsEntry valueEntry;
                    if (filteredStats.FlatValueMap.TryGetValue(valueId, out valueEntry))
                    {
                        valueViewModel.Count = valueEntry.SectorCount;
                        if (valueViewModel.IsChecked)
                        {
                            /* Checked values are hidden from the value list */
                            valueViewModel.IsVisible = false;
                            hasCheckedValue = true;
                            continue;
                        }
                        valueViewModel.IsVisible = true;
                        categoryVisibleValuesCount++;
                        if (valueEntry.SectorCount > 0)
                        {
                            hasUncheckedValueWithSectors = true;
                        }
                    }
                    else
                    {
                        valueViewModel.Count = 0;
                        valueViewModel.IsVisible = false;
                    }
                }
                // Name order is already fixed at construction, so only count order needs
                // re-sorting after counts change.
                if (m_valueOrder == ValueOrder.CountDescending)
                {
                    IComparer<IFilterStatsValueViewModel> ivt = new CountDescendingValueComparer();
                    category.Sort(ivt);
                }

                /*
                 * Hide a category with a checked value when none of its unchecked values has sectors left
                 */
                if (hasCheckedValue && !hasUncheckedValueWithSectors)
                {
                    category.IsVisible = false;
                }

                if (category.IsVisible)
                {
                    m_visibleCategoriesCount++;
                }

                category.VisibleValuesCount = categoryVisibleValuesCount;
            }
        }

        /// <summary>
        /// The caller passes an already normalized search string, and each field goes through the
        /// same normalization before a substring test. Name is tested first, then description, then
        /// every component of every keyword; the first hit returns true.
        /// </summary>
        private static bool IsSectorMatchingSearchString(IPresenterItemSector sector, string stringToSearch)
        {
            string name = StringNormalizer.Normalize(sector.Name, true);
            if (name.Contains(stringToSearch))
            {
                return true;
            }
            string description = StringNormalizer.Normalize(sector.Description, true);
            if (description.Contains(stringToSearch))
            {
                return true;
            }
            KeywordList keywordList = sector.KeywordList;
            if (keywordList != null)
            {
                foreach (Keyword keyword in keywordList)
                {
                    foreach (string keywordComponent in keyword)
                    {
                        string keywordComponentNormalized = StringNormalizer.Normalize(keywordComponent, true);
                        if (keywordComponentNormalized.Contains(stringToSearch))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds every category and value view model from full statistics, so counts here are
        /// unfiltered until UpdateFilterStats overwrites them. Expansion state is carried over by
        /// category id, and categories with an empty id get the default instead. Items are inserted
        /// at their binary-search position, which keeps both lists sorted while they are built.
        /// Checked state is restored from m_filters. Value ids must be unique across categories,
        /// since m_valueMap.Add throws on a repeated key.
        /// </summary>
        private void UpdateCategoryViewModels()
        {
            Dictionary<string, bool> isExpandedMap = new Dictionary<string, bool>();
            foreach (IFilterStatsCategoryViewModel categoryViewModel in m_categories)
            {
                string categoryId = categoryViewModel.CategoryId;
                if (!string.IsNullOrEmpty(categoryId))
                {
                    isExpandedMap[categoryId] = categoryViewModel.IsExpanded;
                }
            }

            m_categories.Clear();
            m_valueMap.Clear();

            /* Create the IComparer objects used for sorting the category and the list of values */
            IComparer<IFilterStatsCategoryViewModel> categoryComparer = null;
            if (m_categoryOrder == CategoryOrder.NameAscending)
            {
                categoryComparer = new NameAscendingCategoryComparer();
            }
            else if (m_categoryOrder == CategoryOrder.CountDescending)
            {
                categoryComparer = new CountDescendingCategoryComparer();
            }
            // The custom list wraps the base comparer, so listed categories come first and the
            // rest keep name or count order.
            if (m_categoryOrderList != null && m_categoryOrderList.Count > 0)
            {
                categoryComparer = new CustomOrderCategoryComparer(m_categoryOrderList, categoryComparer);
            }

            IComparer<IFilterStatsValueViewModel> valueComparer = null;
            if (m_valueOrder == ValueOrder.NameAscending)
            {
                valueComparer = new NameAscendingValueComparer();
            }
            else if (m_valueOrder == ValueOrder.CountDescending)
            {
                valueComparer = new CountDescendingValueComparer();
            }

            foreach (KeyValuePair<string, KeywordCategoryStatsEntry> categoryEntryPair in m_fullStats.CategoryMap)
            {
                KeywordCategoryStatsEntry categoryEntry = categoryEntryPair.Value;
                FilterStatsCategoryViewModel categoryViewModel = new FilterStatsCategoryViewModel(categoryEntry.Id, categoryEntry.Name, m_areAllCategoriesExpanded, this);
                categoryViewModel.Count = categoryEntry.SectorCount;
                categoryViewModel.IsVisible = categoryEntry.SectorCount > 0;

                /* Overwrite the default (m_areAllCategoriesExpanded) isExpanded value if
                 * a previous expanded category state exists
                 */
                string categoryId = categoryViewModel.CategoryId;
                bool isExpanded;
                if (!string.IsNullOrEmpty(categoryId) && isExpandedMap.TryGetValue(categoryId, out isExpanded))
                {
                    categoryViewModel.IsExpanded = isExpanded;
                }

                foreach (KeyValuePair<string, KeywordValueStatsEntry> valueEntryPair in categoryEntry.ValueMap)
                {
                    KeywordValueStatsEntry valueEntry = valueEntryPair.Value;

                    FilterStatsValueViewModel valueViewModel = new FilterStatsValueViewModel(valueEntry.Id, valueEntry.Name, categoryViewModel);
                    valueViewModel.Count = valueEntry.SectorCount;
                    valueViewModel.IsVisible = valueEntry.SectorCount > 0;

                    if (m_filters.Contains(valueViewModel.ValueId))
                    {
                        valueViewModel.UpdateIsChecked(true);
                    }
                    int iValue = this.FindInsertionIndex<IFilterStatsValueViewModel>(categoryViewModel.Values, valueViewModel, valueComparer);
                    categoryViewModel.Values.Insert(iValue, valueViewModel);
                    m_valueMap.Add(valueEntry.Id, valueViewModel);
                }

                int iCategory = this.FindInsertionIndex<IFilterStatsCategoryViewModel>(m_categories, categoryViewModel, categoryComparer);
                m_categories.Insert(iCategory, categoryViewModel);
            }

            base.RaisePropertyChanged("Categories");
        }

        /// <summary>
        /// Null or empty input only refreshes stats and visibility with no keyword filters. For
        /// each keyword it checks the matching value view model when one exists, looking it up by
        /// category id and then by entry id, and then calls AddFilter. Each AddFilter runs a full
        /// stats and visibility pass, so n keywords cost n passes. A keyword repeated in the list
        /// makes AddFilter throw.
        /// </summary>
        private void SetFiltersPrivate(KeywordList keywords)
        {
            this.RemoveAllFiltersPrivate();

            if (keywords == null || keywords.Count == 0)
            {
                UpdateFilterStats();
                UpdateSectorsVisibility();
                return;
            }

            for (int i = 0; i < keywords.Count; i++)
            {
                Keyword keyword = keywords[i];
                string keywordValueStatsEntryId;
                string categoryId;
                string categoryName;
                string valueId;
                string valueName;
                KeywordStats.GetKeywordComponents(keyword, out keywordValueStatsEntryId, out categoryId, out categoryName, out valueId, out valueName);

                IFilterStatsCategoryViewModel category = null;
                for (int j = 0; j < m_categories.Count; j++)
                {
                    IFilterStatsCategoryViewModel categoryViewModel = m_categories[j];
                    if (categoryViewModel.CategoryId == categoryId)
                    {
                        category = categoryViewModel;
                        break;
                    }
                }
                if (category != null)
                {
                    IFilterStatsValueViewModel value = null;
                    for (int j = 0; j < category.Values.Count; j++)
                    {
                        IFilterStatsValueViewModel valueViewModel = category.Values[j];
                        if (valueViewModel.ValueId == keywordValueStatsEntryId)
                        {
                            value = valueViewModel;
                            break;
                        }
                    }
                    if (value != null)
                    {
                        FilterStatsValueViewModel valueViewModelPrivate = value as FilterStatsValueViewModel;
                        if (valueViewModelPrivate != null)
                        {
                            valueViewModelPrivate.UpdateIsChecked(true);
                        }
                    }
                }
                AddFilter(keywordValueStatsEntryId);
            }
        }

        /// <summary>
        /// Returns whether any filter was removed. It raises no events and recomputes nothing, so
        /// callers must run the update passes themselves. It resets m_filteredStats and unchecks
        /// every value that is a FilterStatsValueViewModel.
        /// </summary>
        private bool RemoveAllFiltersPrivate()
        {
            if (m_filters.Count == 0)
            {
                return false;
            }

            m_filters.Clear();
            m_filteredStats = null;

            for (int i = 0; i < m_categories.Count; i++)
            {
                IFilterStatsCategoryViewModel category = m_categories[i];
                for (int j = 0; j < category.Values.Count; j++)
                {
                    FilterStatsValueViewModel value = category.Values[j] as FilterStatsValueViewModel;
                    if (value != null)
                    {
                        value.UpdateIsChecked(false);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Recomputes only when keyword filters were actually removed or the search string or mask
        /// changed. For example, keeping filters with an identical string and mask does nothing at
        /// all. When anything changed, FilterValuesCleared is raised even if only the search string
        /// differs. StringToSearch and FilterMask are notified only when they themselves changed.
        /// </summary>
        private void SetSearchStringAndFilterMaskPrivate(string stringToSearch, FilterMask filterMask, bool keepKeywordFilters)
        {
            bool searchStringChanged = false;
            bool filterMaskChanged = false;
            bool categoryViewModelsChanged = false;

            if (!keepKeywordFilters)
            {
                categoryViewModelsChanged = RemoveAllFiltersPrivate();
            }

            if (stringToSearch == null)
            {
                stringToSearch = string.Empty;
            }
            if (stringToSearch != m_stringToSearch)
            {
                m_stringToSearch = stringToSearch;
                searchStringChanged = true;
                categoryViewModelsChanged = true;
            }
            if (filterMask != m_filterMask)
            {
                m_filterMask = filterMask;
                filterMaskChanged = true;
                categoryViewModelsChanged = true;
            }

            if (categoryViewModelsChanged)
            {
                UpdateFilterStats();
                UpdateSectorsVisibility();

                if (FilterValuesCleared != null)
                {
                    FilterValuesCleared(this);
                }
                if (searchStringChanged)
                {
                    base.RaisePropertyChanged("StringToSearch");
                }
                if (filterMaskChanged)
                {
                    base.RaisePropertyChanged("FilterMask");
                }

                base.RaisePropertyChanged("CanClearAllFilter");
                base.RaisePropertyChanged("VisibleCategoriesCount");
            }
        }

        /// <summary>
        /// Returns the index of where the item should be inserted based on the 
        /// comparer's order and the item: the found's index or its binary complement.
        /// </summary>
        /// <typeparam name="T">Generic list's type.  Automatically detected.</typeparam>
        /// <param name="list">The list in which the item will be inserted.</param>
        /// <param name="item">The item to compare with other items in the list.</param>
        /// <param name="comparer">The comparer linked to the order in which the items should be.</param>
        /// <returns>A found item's index or the index where the item should be in the list.</returns>
        private int FindInsertionIndex<T>(List<T> list, T item, IComparer<T> comparer)
        {
            // The list must already be sorted by the same comparer. Example with counts [9, 5, 2]
            // and count-descending order: inserting a 4 gives BinarySearch = ~2 = -3, which is
            // complemented back to index 2, so the result is [9, 5, 4, 2].
            int idx = list.BinarySearch(item, comparer);
            /* A negative index is returned when the sorted property is not found.
             * Make the index positive and complementable with ~.
             */
            if (idx >= 0)
            {
                return idx;
            }
            idx = ~idx;
            return idx;
        }

        /// <summary>
        /// Reacts only to AreAllSegmentKeywordsRetrieved, and merges a document once thanks to the
        /// pending-list check. Categories are rebuilt before deferred keywords are applied, because
        /// SetFiltersPrivate looks up the value view models built from full stats. When the last
        /// pending document becomes ready, the stored keywords are applied; if none were stored,
        /// null just refreshes with no keyword filters. IsReady is notified on every such change,
        /// including ones that merge nothing.
        /// </summary>
        private void document_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IPresenterItemDocument document = sender as IPresenterItemDocument;
            if (document == null)
            {
                return;
            }

            if (BindableObject.IsProperty(sender, e, "AreAllSegmentKeywordsRetrieved"))
            {
                /* The filters might also be initialized */
                if (document.AreAllSegmentKeywordsRetrieved
                    && m_pendingDocuments.Contains(document)
                    && m_documents.Contains(document))
                {
                    m_fullStats.AddDocument(document);
                    m_pendingDocuments.Remove(document);

                    UpdateCategoryViewModels();

                    if (m_pendingDocuments.Count == 0)
                    {
                        SetFiltersPrivate(m_pendingKeywords);
                        m_pendingKeywords = null;
                    }

                    UpdateFilterStats();
                    UpdateSectorsVisibility();

                    base.RaisePropertyChanged("CanClearAllFilter");
                    base.RaisePropertyChanged("VisibleCategoriesCount");

                    if (DocumentAdded != null)
                    {
                        DocumentAdded(this, document);
                    }
                }
                base.RaisePropertyChanged("IsReady");
            }
        }

        /// <summary>
        /// An Unknown grow position is ignored. Otherwise the playlist is removed and re-added,
        /// which resets and rebuilds the statistics. This throws when the playlist is ready and
        /// other documents are present, because RemoveDocument supports a ready document only as
        /// the sole entry.
        /// </summary>
        private void Playlist_Grown(IPlaylistBase playlist, List<IPlaylistSection> newSections, PlaylistGrowPosition position)
        {
            /*
             * Update the KeywordStats when a playlist grows by recomputing
             * everything from scratch.
             */
            if (position == PlaylistGrowPosition.Unknown)
            {
                return;
            }

            RemoveDocument(playlist);
            AddDocument(playlist);
        }

        /// <summary>
        /// Linear lookup over the parallel arrays; a tag not in g_colorTags maps to
        /// FilterByColorUndefined, the same flag Undefined itself gets.
        /// </summary>
        public static FilterMask GetColorFlagFromColorTag(ColorTag colorTag)
        {
            for (int i = 0; i < g_colorTags.Length; i++)
            {
                if (colorTag == g_colorTags[i])
                {
                    return g_colorFlags[i];
                }
            }
            return FilterMask.FilterByColorUndefined;
        }

        /// <summary>
        /// ORs the flag of every tag present, ignoring the counts; an empty map yields
        /// FilterMask.Zero.
        /// </summary>
        public static FilterMask GetColorMaskFromColorTagMap(Dictionary<ColorTag, int> colorTagMap)
        {
            FilterMask filterMask= FilterMask.Zero;
            foreach (KeyValuePair<ColorTag, int> colorTagMapPair in colorTagMap)
            {
                FilterMask colorFlag = GetColorFlagFromColorTag(colorTagMapPair.Key);
                filterMask |= colorFlag;
            }
            return filterMask;
        }

        /// <summary>
        /// Shared by all instances; built once in the static constructor and only read by the
        /// favorites check.
        /// </summary>
        private static Keyword m_favoriteKeyword;

        #endregion // private members
    }
}
