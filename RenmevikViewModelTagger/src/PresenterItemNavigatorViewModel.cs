/*
 * Builds a flat list of a document's items and a filtered copy of it, keeps one selected item
 * whose change is announced as the new context, and marks the section the player is on as current.
 * Setting PresenterItemDocument subscribes to the document, records its sectors as counted in the
 * shared filter stats and rebuilds the lists. Later changes arrive through document and section
 * child events, which update the counted set, rebuild, and raise sector events afterwards. The
 * filtered list is recomputed on every rebuild and whenever the filter stats finish a change.
 * Selected, current and editable flags are pushed into each item's Extension view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// The match navigator of the tagger: the document's items as one flat list (the document, its
    /// sections when it has more than one, each section's sectors in their order; only the sectors
    /// when ShowSectorsOnly), the part of it that passes the filter and search, and the selected
    /// item, which is the context the presentation shows. Each item's view model (its Extension)
    /// carries the selected, current and editable flags.
    /// </summary>
    public class PresenterItemNavigatorViewModel : DisposableViewModelBase, IPresenterItemNavigatorViewModel
    {
        #region Data members

        /// <summary>
        /// One object serves as search, filter stats and both together, and it holds the sector map
        /// that filtering reads.
        /// </summary>
        private FilterStatsViewModel m_filterStatsViewModel;

        private IPresenterItemDocument m_presenterItemDocument;
        /// <summary>
        /// Both lists are replaced as new instances, not edited, on each rebuild, so a list taken
        /// from the getters does not follow later changes.
        /// </summary>
        private List<IPresenterItem> m_presenterItemList;
        private List<IPresenterItem> m_filteredPresenterItemList;

        /// <summary>
        /// The sectors counted in the filter stats, so a sector given again is updated, not added.
        /// </summary>
        private HashSet<IPresenterItemSector> m_countedSectors;
        /// <summary>
        /// The sections this instance is subscribed to for removed and moved sectors; WatchSections
        /// replaces the whole set.
        /// </summary>
        private List<IPresenterItemSection> m_watchedSections;

        private IPresenterItem m_selectedPresenterItem;
        /// <summary>
        /// -1 means no current section; any index outside SectionList also gives none through
        /// GetCurrentSection.
        /// </summary>
        private int m_currentSectionIndex = -1;

        private bool m_showSectorsOnly;
        private bool m_isEditable;
        /// <summary>
        /// CanExtract and AutoScrollToNewSector start true; the other flags start false.
        /// </summary>
        private bool m_canExtract = true;
        private bool m_isExpanded;
        private bool m_autoSelectNewSector;
        private bool m_autoScrollToNewSector = true;
        private bool m_isVideoPositionLive;
        private bool m_isBusy;

        #endregion

        #region Constructors

        public PresenterItemNavigatorViewModel()
        {
            m_presenterItemList = new List<IPresenterItem>();
            m_filteredPresenterItemList = new List<IPresenterItem>();
            m_countedSectors = new HashSet<IPresenterItemSector>();
            m_watchedSections = new List<IPresenterItemSection>();

            // Created with null; documents are added and removed later through AddDocument and
            // RemoveDocument.
            m_filterStatsViewModel = new FilterStatsViewModel(null);
            // Each finished filter change rebuilds the filtered list; see
            // FilterStatsViewModel_PropertyChanged.
            m_filterStatsViewModel.PropertyChanged += FilterStatsViewModel_PropertyChanged;
        }

        protected override void DisposeDerived()
        {
            // The document goes first, so its handlers and its sections' handlers are removed
            // while the stats still exist; only then are the stats unhooked and disposed.
            DetachDocument();
            m_filterStatsViewModel.PropertyChanged -= FilterStatsViewModel_PropertyChanged;
            m_filterStatsViewModel.Dispose();

            base.DisposeDerived();
        }

        #endregion

        #region Events

        public event SectorDeletedEventHandler SectorDeleted;

        public event SectorAddedEventHandler SectorAdded;

        public event SectorPositionChangedEventHandler SectorPositionChanged;

        /// <summary>
        /// Raised only from SetSelectedPresenterItem; the selection cleared by a document change
        /// does not raise it.
        /// </summary>
        public event PresenterItemContextChangedEventHandler PresenterItemContextChanged;

        /// <summary>
        /// These three events form the grow round trip: TryGrowDocument asks, AddSections reports
        /// the new items, NotifyGrowDocumentFailed reports failure.
        /// </summary>
        public event GrowDocumentRequestedHandler GrowDocumentRequested;

        public event DocumentGrownHandler DocumentGrown;

        public event DocumentGrowFailedHandler DocumentGrowFailed;

        #endregion

        #region Properties

        /// <summary>
        /// The search, the filter stats and both together are one view model.
        /// </summary>
        public IExpandableSearchViewModel SearchViewModel
        {
            get { return m_filterStatsViewModel; }
        }

        public IFilterStatsViewModel FilterStatsViewModel
        {
            get { return m_filterStatsViewModel; }
        }

        public IFilterStatsAndSearchViewModel FilterStatsAndSearchViewModel
        {
            get { return m_filterStatsViewModel; }
        }

        /// <summary>
        /// Setting a document lists it, counts it in the filter stats and clears the selection.
        /// </summary>
        public IPresenterItemDocument PresenterItemDocument
        {
            get { return m_presenterItemDocument; }
            set
            {
                // Setting the same document again does nothing, so it is never added to the stats
                // twice.
                if (value == m_presenterItemDocument)
                {
                    return;
                }

                // Runs before the field changes, since it needs the old document and section index
                // to unhook and clear flags; it clears the selection without raising
                // PresenterItemContextChanged.
                DetachDocument();

                m_presenterItemDocument = value;
                // Set directly, not through CurrentSectionIndex, because detaching has already
                // cleared the old section's current flag.
                m_currentSectionIndex = -1;

                if (m_presenterItemDocument != null)
                {
                    m_presenterItemDocument.ChildAdded += Document_ChildAdded;
                    m_presenterItemDocument.ChildRemoved += Document_ChildRemoved;
                    m_filterStatsViewModel.AddDocument(m_presenterItemDocument);
                    // AddDocument counts the whole document in the stats, so its sectors are only
                    // recorded here; a later AddOrUpdatePresenterItem for one of them goes to
                    // UpdateSector instead of adding it again.
                    foreach (IPresenterItemSector sector in GetDocumentSectors())
                    {
                        m_countedSectors.Add(sector);
                    }
                }

                // Also runs for a null document, which leaves both lists empty.
                RebuildPresenterItemList();

                // Raised last, once the lists, the selection and the section index all hold the
                // new state.
                RaisePropertyChanged("PresenterItemDocument");
                RaisePropertyChanged("IsMultiSection");
                RaisePropertyChanged("CurrentSectionIndex");
                RaisePropertyChanged("SelectedPresenterItem");
                RaisePropertyChanged("SelectedPresenterItemIndex");
            }
        }

        public List<IPresenterItem> PresenterItemList
        {
            get { return m_presenterItemList; }
        }

        public List<IPresenterItem> FilteredPresenterItemList
        {
            get { return m_filteredPresenterItemList; }
        }

        #endregion

        #region PresenterItems

        /// <summary>
        /// Playlists list their sectors only.
        /// </summary>
        public bool ShowSectorsOnly
        {
            get { return m_showSectorsOnly; }
            set
            {
                // Switching rebuilds the list; the selection stays even when its item is no longer
                // listed, and SelectedPresenterItemIndex then gives -1.
                if (value == m_showSectorsOnly)
                {
                    return;
                }
                m_showSectorsOnly = value;
                RebuildPresenterItemList();
                RaisePropertyChanged("ShowSectorsOnly");
            }
        }

        /// <summary>
        /// Given on to the view model of every listed item.
        /// </summary>
        public bool IsEditable
        {
            get { return m_isEditable; }
            set
            {
                // There is no equality check: assigning the same value still pushes it to every
                // listed item and raises. Items listed later get the flag in
                // RebuildPresenterItemList.
                m_isEditable = value;
                foreach (IPresenterItem presenterItem in m_presenterItemList)
                {
                    SetItemEditable(presenterItem);
                }
                RaisePropertyChanged("IsEditable");
            }
        }

        public bool CanExtract
        {
            get { return m_canExtract; }
            set
            {
                m_canExtract = value;
                RaisePropertyChanged("CanExtract");
            }
        }

        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set
            {
                if (value == m_isExpanded)
                {
                    return;
                }
                m_isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }

        public IPresenterItem SelectedPresenterItem
        {
            get { return m_selectedPresenterItem; }
        }

        /// <summary>
        /// The index in FilteredPresenterItemList, the list the view shows; -1 when nothing or an
        /// unlisted item (a playlist's document or section) is selected.
        /// </summary>
        public int SelectedPresenterItemIndex
        {
            // IndexOf walks the filtered list on every read, and a selected sector hidden by the
            // filter also gives -1.
            get { return m_selectedPresenterItem == null ? -1 : m_filteredPresenterItemList.IndexOf(m_selectedPresenterItem); }
        }

        /// <summary>
        /// Sector ids are matched against the sectors' content reference, as a segment's is given.
        /// </summary>
        public void SelectSector(long sectorId)
        {
            // The first matching sector in list order wins; sectors without a content reference
            // are skipped, and no match leaves the selection unchanged.
            foreach (IPresenterItem presenterItem in m_presenterItemList)
            {
                IPresenterItemSector sector = presenterItem as IPresenterItemSector;
                if (sector != null && sector.ContentReference != null && sector.ContentReference.SegmentId == sectorId)
                {
                    SetSelectedPresenterItem(sector);
                    return;
                }
            }
        }

        public void SelectSection(long sectionId)
        {
            if (m_presenterItemDocument == null)
            {
                return;
            }
            // Searches the document's sections, not the list, so it finds a section even when
            // ShowSectorsOnly or a single section keeps it out of the list.
            foreach (IPresenterItemSection section in m_presenterItemDocument.SectionList)
            {
                if (section.ContentReference != null && section.ContentReference.SceneId == sectionId)
                {
                    SetSelectedPresenterItem(section);
                    return;
                }
            }
        }

        public void SelectDocument()
        {
            // With no document this selects null, which still raises the context change when
            // something was selected.
            SetSelectedPresenterItem(m_presenterItemDocument);
        }

        public void SelectFirstItem()
        {
            // The first filtered item is the document unless ShowSectorsOnly is set; an empty list
            // leaves the selection unchanged.
            if (m_filteredPresenterItemList.Count > 0)
            {
                SetSelectedPresenterItem(m_filteredPresenterItemList[0]);
            }
        }

        public bool IsSelectedSector(long sectorId)
        {
            // Only a selected sector can match; a selected section or document with the same Id
            // gives false.
            return m_selectedPresenterItem is IPresenterItemSector && m_selectedPresenterItem.Id == sectorId;
        }

        public void ClearPresenterItemSelection()
        {
            SetSelectedPresenterItem(null);
        }

        /// <summary>
        /// Selects what the player plays when no sector is selected: its current section when the
        /// document has several, else the document.
        /// </summary>
        public void RestoreVideoPlayerParentContext()
        {
            IPresenterItemSection currentSection = GetCurrentSection();
            // With a single section the document is selected even when a current section exists;
            // with no document the selection becomes null.
            if (this.IsMultiSection && currentSection != null)
            {
                SetSelectedPresenterItem(currentSection);
            }
            else
            {
                SetSelectedPresenterItem(m_presenterItemDocument);
            }
        }

        /// <summary>
        /// The section the player is on; its view model is the current one.
        /// </summary>
        public int CurrentSectionIndex
        {
            get { return m_currentSectionIndex; }
            set
            {
                if (value == m_currentSectionIndex)
                {
                    return;
                }
                // The order matters: the old section is looked up while the field still holds the
                // old index, so its current flag is cleared before the new one is set. An index
                // outside SectionList gives null and changes no flag.
                SetItemCurrent(GetCurrentSection(), false);
                m_currentSectionIndex = value;
                SetItemCurrent(GetCurrentSection(), true);
                RaisePropertyChanged("CurrentSectionIndex");
            }
        }

        /// <summary>
        /// The player moved to the section: it becomes the current one, and the context too unless
        /// a sector is selected.
        /// </summary>
        public void UpdateSectionContext(IPresenterItemSection section)
        {
            if (m_presenterItemDocument == null)
            {
                return;
            }
            // A section not in the document makes IndexOf return -1, which clears the current
            // section.
            this.CurrentSectionIndex = section == null ? -1 : m_presenterItemDocument.SectionList.IndexOf(section);
            // A selected sector keeps the context; a selected section or document is replaced by
            // the new parent context.
            if (!(m_selectedPresenterItem is IPresenterItemSector))
            {
                RestoreVideoPlayerParentContext();
            }
        }

        public bool AutoSelectNewSector
        {
            get { return m_autoSelectNewSector; }
            set
            {
                m_autoSelectNewSector = value;
                RaisePropertyChanged("AutoSelectNewSector");
            }
        }

        public bool AutoScrollToNewSector
        {
            get { return m_autoScrollToNewSector; }
            set
            {
                m_autoScrollToNewSector = value;
                RaisePropertyChanged("AutoScrollToNewSector");
            }
        }

        public bool IsMultiSection
        {
            // Example: a document with one section gives false, so RebuildPresenterItemList does
            // not list that section and RestoreVideoPlayerParentContext does not select it.
            get { return m_presenterItemDocument != null && m_presenterItemDocument.SectionList.Count > 1; }
        }

        /// <summary>
        /// Events are the sectors with a duration, still shots those without.
        /// </summary>
        public bool HasEvents
        {
            get
            {
                // Walks every sector of every section on each read and stops at the first match;
                // an empty or missing document gives false for both HasEvents and HasStillshots.
                foreach (IPresenterItemSector sector in GetDocumentSectors())
                {
                    if (sector.IsDurationNotZero)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool HasStillshots
        {
            get
            {
                foreach (IPresenterItemSector sector in GetDocumentSectors())
                {
                    if (!sector.IsDurationNotZero)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsVideoPositionLive
        {
            get { return m_isVideoPositionLive; }
            set
            {
                m_isVideoPositionLive = value;
                RaisePropertyChanged("IsVideoPositionLive");
            }
        }

        public bool IsBusy
        {
            get { return m_isBusy; }
            set
            {
                if (value == m_isBusy)
                {
                    return;
                }
                m_isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// A sector not counted yet is added (SectorAdded, and selected when AutoSelectNewSector
        /// unless it came from the shared session); one already listed is counted again and put at
        /// its place. Other items are listed again.
        /// </summary>
        public void AddOrUpdatePresenterItem(IPresenterItem presenterItem, bool isTaggingSessionRemoteEvent)
        {
            // Items other than sectors are neither counted nor announced; only the list is
            // rebuilt.
            IPresenterItemSector sector = presenterItem as IPresenterItemSector;
            if (sector == null)
            {
                RebuildPresenterItemList();
                return;
            }

            // Counting comes before the rebuild and SectorAdded after it, so handlers already find
            // the sector in PresenterItemList.
            bool isNew = CountSector(sector);
            RebuildPresenterItemList();

            if (isNew)
            {
                RaiseSectorAdded(sector);
                // Selection comes last, after listeners have heard of the new sector; a sector
                // from a shared-session event is never auto-selected.
                if (m_autoSelectNewSector && !isTaggingSessionRemoteEvent)
                {
                    SetSelectedPresenterItem(sector);
                }
            }
        }

        /// <summary>
        /// The sections of a playlist that grew: listed with their sectors (the filter stats count a
        /// grown playlist again themselves), then DocumentGrown with the new items.
        /// </summary>
        public void AddSections(List<IPresenterItemSection> newSections, PlaylistGrowPosition growPosition, bool addSectionItems)
        {
            // Example: sections S1 with sectors a and b and S2 with c, given with addSectionItems,
            // yield [S1, a, b, S2, c]; without it they yield [a, b, c].
            List<IPresenterItem> newPresenterItems = new List<IPresenterItem>();
            foreach (IPresenterItemSection section in newSections)
            {
                if (addSectionItems)
                {
                    newPresenterItems.Add(section);
                }
                foreach (IPresenterItemSector sector in section.SectorList)
                {
                    // Recorded as counted without AddSector, so a later AddOrUpdatePresenterItem
                    // for the sector updates it instead of adding it.
                    m_countedSectors.Add(sector);
                    newPresenterItems.Add(sector);
                }
            }

            // The rebuild reads the document's SectionList, so the new sections are listed only
            // once the document already holds them.
            RebuildPresenterItemList();
            RaisePropertyChanged("IsMultiSection");

            if (DocumentGrown != null)
            {
                DocumentGrown(newPresenterItems, growPosition);
            }
        }

        public void AddSectors(List<IPresenterItemSector> sectors)
        {
            List<IPresenterItemSector> newSectors = new List<IPresenterItemSector>();
            foreach (IPresenterItemSector sector in sectors)
            {
                // Only sectors not counted before are announced; the others are updated in the
                // stats.
                if (CountSector(sector))
                {
                    newSectors.Add(sector);
                }
            }

            RebuildPresenterItemList();

            // The events follow the single rebuild, in the order the sectors were given.
            foreach (IPresenterItemSector sector in newSectors)
            {
                RaiseSectorAdded(sector);
            }
        }

        /// <summary>
        /// The cue in of the sector listed before it in its section, else its section's start.
        /// </summary>
        public long GetPreviousItemCueInInList(IPresenterItem presenterItem)
        {
            IPresenterItemSector sector = presenterItem as IPresenterItemSector;
            IPresenterItemSection section = sector != null ? sector.ParentSection : null;
            // Only the item right before this one is examined, because the loop returns or breaks
            // on its first pass. Example: in [doc, S1, a (cue 10), b (cue 40)], b gives 10, and a
            // gives S1's cue in because S1 is not a sector; an unlisted sector gets index -1,
            // skips the loop and gives its section's cue in.
            int index = m_presenterItemList.IndexOf(presenterItem);
            for (int i = index - 1; i >= 0; i--)
            {
                IPresenterItemSector previousSector = m_presenterItemList[i] as IPresenterItemSector;
                if (previousSector == null || previousSector.ParentSection != section)
                {
                    break;
                }
                return previousSector.CueIn;
            }
            return section != null ? section.CueIn : 0;
        }

        /// <summary>
        /// Only a smart playlist grows.
        /// </summary>
        public bool CanGrow(PlaylistGrowPosition growPosition)
        {
            // A null document or one that is not a smart playlist fails the cast and gives false.
            ISmartPlaylist smartPlaylist = m_presenterItemDocument as ISmartPlaylist;
            return smartPlaylist != null && smartPlaylist.CanGrow(growPosition);
        }

        /// <summary>
        /// Asks the owner to grow the document (GrowDocumentRequested); not while busy.
        /// </summary>
        public bool TryGrowDocument(PlaylistGrowPosition growPosition)
        {
            // This method never sets IsBusy itself.
            if (m_isBusy || !CanGrow(growPosition))
            {
                return false;
            }

            if (GrowDocumentRequested != null)
            {
                GrowDocumentRequested(growPosition);
            }
            // True means the request was allowed, even when nothing is subscribed to
            // GrowDocumentRequested.
            return true;
        }

        public void NotifyGrowDocumentFailed()
        {
            if (DocumentGrowFailed != null)
            {
                DocumentGrowFailed();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Lists the document again from its sections, watching each section for removed and
        /// moved sectors.
        /// </summary>
        private void RebuildPresenterItemList()
        {
            // Example: sections A (a1, a2) and B (b1) give [doc, A, a1, a2, B, b1]; with only A
            // the list is [doc, a1, a2]; with ShowSectorsOnly it is [a1, a2, b1] whatever the
            // section count.
            List<IPresenterItem> presenterItemList = new List<IPresenterItem>();
            List<IPresenterItemSection> sections = new List<IPresenterItemSection>();
            if (m_presenterItemDocument != null)
            {
                bool isMultiSection = this.IsMultiSection;
                if (!m_showSectorsOnly)
                {
                    presenterItemList.Add(m_presenterItemDocument);
                }
                foreach (IPresenterItemSection section in m_presenterItemDocument.SectionList)
                {
                    sections.Add(section);
                    if (!m_showSectorsOnly && isMultiSection)
                    {
                        presenterItemList.Add(section);
                    }
                    foreach (IPresenterItemSector sector in section.SectorList)
                    {
                        presenterItemList.Add(sector);
                    }
                }
            }

            // Sections are watched again on every rebuild, so added sections gain their handlers
            // and removed ones lose them.
            WatchSections(sections);

            // A new list instance replaces the old one, so views see the change only through the
            // raised PresenterItemList property change.
            m_presenterItemList = presenterItemList;
            foreach (IPresenterItem presenterItem in m_presenterItemList)
            {
                // Editable flags are applied again so newly listed items match IsEditable.
                SetItemEditable(presenterItem);
            }
            RaisePropertyChanged("PresenterItemList");
            RaisePropertyChanged("SectorList");
            RaisePropertyChanged("HasEvents");
            RaisePropertyChanged("HasStillshots");

            // The filtered list is always rebuilt from the new full list, so both describe the
            // same state.
            UpdateFilteredPresenterItemList();
        }

        /// <summary>
        /// Sectors pass while no filter is set, else when the filtered stats hold them; the other
        /// items always stay.
        /// </summary>
        private void UpdateFilteredPresenterItemList()
        {
            List<IPresenterItem> filteredPresenterItemList = new List<IPresenterItem>();
            bool hasFilters = m_filterStatsViewModel.HasFilters;
            Dictionary<IPresenterItemSector, int> flatSectorMap = m_filterStatsViewModel.FilteredStats.FlatSectorMap;
            foreach (IPresenterItem presenterItem in m_presenterItemList)
            {
                IPresenterItemSector sector = presenterItem as IPresenterItemSector;
                // Example: with a filter that keeps only a1, [doc, A, a1, a2] becomes [doc, A,
                // a1]; the document and sections stay even when all their sectors are filtered
                // out.
                if (sector == null || !hasFilters || flatSectorMap.ContainsKey(sector))
                {
                    filteredPresenterItemList.Add(presenterItem);
                }
            }
            m_filteredPresenterItemList = filteredPresenterItemList;
            RaisePropertyChanged("FilteredPresenterItemList");
            // The selected item may have moved in or left the filtered list, so its index is
            // raised as well.
            RaisePropertyChanged("SelectedPresenterItemIndex");
        }

        /// <summary>
        /// Counts the sector in the filter stats; true when it was not counted before.
        /// </summary>
        private bool CountSector(IPresenterItemSector sector)
        {
            // HashSet.Add returns false for a sector already held, and that result chooses between
            // AddSector and UpdateSector.
            if (m_countedSectors.Add(sector))
            {
                m_filterStatsViewModel.AddSector(sector);
                return true;
            }
            m_filterStatsViewModel.UpdateSector(sector);
            return false;
        }

        private void RaiseSectorAdded(IPresenterItemSector sector)
        {
            if (SectorAdded != null)
            {
                SectorAdded(this, new SectorAddedEventArgs(sector));
            }
        }

        /// <summary>
        /// A removed sector leaves the stats and the list; when it was selected, the player's
        /// context is selected instead.
        /// </summary>
        private void RemoveSector(IPresenterItemSector sector)
        {
            // Only a counted sector is taken out of the stats, so removing one twice touches the
            // stats once.
            if (m_countedSectors.Remove(sector))
            {
                m_filterStatsViewModel.RemoveSector(sector);
            }
            if (m_selectedPresenterItem == sector)
            {
                RestoreVideoPlayerParentContext();
            }
        }

        private void SetSelectedPresenterItem(IPresenterItem presenterItem)
        {
            // Selecting the current item again raises nothing, not even
            // PresenterItemContextChanged.
            if (presenterItem == m_selectedPresenterItem)
            {
                return;
            }

            // The old flag is cleared before the new one is set, so at most one item view model
            // shows as selected; SetItemSelected skips null on either side.
            SetItemSelected(m_selectedPresenterItem, false);
            m_selectedPresenterItem = presenterItem;
            SetItemSelected(m_selectedPresenterItem, true);

            RaisePropertyChanged("SelectedPresenterItem");
            RaisePropertyChanged("SelectedPresenterItemIndex");

            // Raised for null as well, when the selection is cleared.
            if (PresenterItemContextChanged != null)
            {
                PresenterItemContextChanged(this, new PresenterItemContextChangedEventArgs(m_selectedPresenterItem));
            }
        }

        private IPresenterItemSection GetCurrentSection()
        {
            // Both bounds are checked, so -1, an index left over after sections were removed, or
            // no document all give null.
            if (m_presenterItemDocument == null || m_currentSectionIndex < 0 || m_currentSectionIndex >= m_presenterItemDocument.SectionList.Count)
            {
                return null;
            }
            return m_presenterItemDocument.SectionList[m_currentSectionIndex];
        }

        private IEnumerable<IPresenterItemSector> GetDocumentSectors()
        {
            // A lazy iterator: sections and sectors are read only during enumeration, so each
            // caller sees the document as it is at that moment.
            if (m_presenterItemDocument == null)
            {
                yield break;
            }
            foreach (IPresenterItemSection section in m_presenterItemDocument.SectionList)
            {
                foreach (IPresenterItemSector sector in section.SectorList)
                {
                    yield return sector;
                }
            }
        }

        private static void SetItemSelected(IPresenterItem presenterItem, bool isSelected)
        {
            // Items whose Extension is not an IPresenterItemViewModel keep no flag, and null items
            // are ignored.
            IPresenterItemViewModel presenterItemViewModel = presenterItem != null ? presenterItem.Extension as IPresenterItemViewModel : null;
            if (presenterItemViewModel != null)
            {
                presenterItemViewModel.IsSelected = isSelected;
            }
        }

        private static void SetItemCurrent(IPresenterItem presenterItem, bool isCurrent)
        {
            IPresenterItemViewModel presenterItemViewModel = presenterItem != null ? presenterItem.Extension as IPresenterItemViewModel : null;
            if (presenterItemViewModel != null)
            {
                presenterItemViewModel.IsCurrent = isCurrent;
            }
        }

        private void SetItemEditable(IPresenterItem presenterItem)
        {
            // The item itself is not null-checked; its only callers pass items taken from the
            // list.
            IPresenterItemViewModel presenterItemViewModel = presenterItem.Extension as IPresenterItemViewModel;
            if (presenterItemViewModel != null)
            {
                presenterItemViewModel.IsEditable = m_isEditable;
            }
        }

        private void WatchSections(List<IPresenterItemSection> sections)
        {
            // All old handlers are removed before the new set is subscribed, so a section kept
            // across rebuilds ends with exactly one handler of each kind.
            foreach (IPresenterItemSection section in m_watchedSections)
            {
                section.ChildRemoved -= Section_ChildRemoved;
                section.ChildMoved -= Section_ChildMoved;
            }
            m_watchedSections = sections;
            foreach (IPresenterItemSection section in m_watchedSections)
            {
                section.ChildRemoved += Section_ChildRemoved;
                section.ChildMoved += Section_ChildMoved;
            }
        }

        /// <summary>
        /// The document's own selected flag is left as it is: its opener keeps it.
        /// </summary>
        private void DetachDocument()
        {
            if (m_presenterItemDocument == null)
            {
                return;
            }

            m_presenterItemDocument.ChildAdded -= Document_ChildAdded;
            m_presenterItemDocument.ChildRemoved -= Document_ChildRemoved;
            m_filterStatsViewModel.RemoveDocument(m_presenterItemDocument);
            // An empty set unhooks every watched section.
            WatchSections(new List<IPresenterItemSection>());
            // Cleared so that a document set later is counted from scratch.
            m_countedSectors.Clear();

            if (m_selectedPresenterItem != m_presenterItemDocument)
            {
                SetItemSelected(m_selectedPresenterItem, false);
            }
            m_selectedPresenterItem = null;
            // Runs while the document is still set, because GetCurrentSection returns null without
            // it; the index itself is reset by the PresenterItemDocument setter.
            SetItemCurrent(GetCurrentSection(), false);
            m_presenterItemDocument = null;
        }

        #endregion

        #region Event handlers

        private void FilterStatsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // SectorCount is raised at the end of every filter change (-1 while it runs).
            if (BindableObject.IsProperty(sender, e, "SectorCount") && m_filterStatsViewModel.SectorCount != -1)
            {
                UpdateFilteredPresenterItemList();
            }
        }

        private void Document_ChildAdded(IPresenterItem presenterItem)
        {
            // A new section brings its sectors, and each one is counted; any other child only
            // causes a rebuild.
            IPresenterItemSection section = presenterItem as IPresenterItemSection;
            if (section != null)
            {
                foreach (IPresenterItemSector sector in section.SectorList)
                {
                    CountSector(sector);
                }
            }
            RebuildPresenterItemList();
            // An added section may make the document multi-section, which changes what the list
            // shows.
            RaisePropertyChanged("IsMultiSection");
        }

        private void Document_ChildRemoved(IPresenterItem presenterItem, int index)
        {
            IPresenterItemSection section = presenterItem as IPresenterItemSection;
            List<IPresenterItemSector> removedSectors = new List<IPresenterItemSector>();
            if (section != null)
            {
                // The sectors are copied first, so exactly the sectors taken out of the stats are
                // reported as deleted after the rebuild.
                removedSectors.AddRange(section.SectorList);
                foreach (IPresenterItemSector sector in removedSectors)
                {
                    RemoveSector(sector);
                }
                // A removed section that was selected gives way to the document.
                if (m_selectedPresenterItem == section)
                {
                    SelectDocument();
                }
            }
            RebuildPresenterItemList();
            RaisePropertyChanged("IsMultiSection");

            // The deletion events come after the rebuild, so handlers no longer find these sectors
            // in the list.
            foreach (IPresenterItemSector sector in removedSectors)
            {
                if (SectorDeleted != null)
                {
                    SectorDeleted(this, new SectorEventArgs(sector));
                }
            }
        }

        private void Section_ChildRemoved(IPresenterItem presenterItem, int index)
        {
            IPresenterItemSector sector = presenterItem as IPresenterItemSector;
            // Children that are not sectors are ignored entirely, with no rebuild.
            if (sector == null)
            {
                return;
            }

            // Leaving the stats and any selection change happen before the rebuild; SectorDeleted
            // comes last.
            RemoveSector(sector);
            RebuildPresenterItemList();

            if (SectorDeleted != null)
            {
                SectorDeleted(this, new SectorEventArgs(sector));
            }
        }

        /// <summary>
        /// A sector moved in its section (its times changed): listed at its new place. The event
        /// gives the sector that stood at its new place before and the moved sector.
        /// </summary>
        private void Section_ChildMoved(IPresenterItem presenterItem, int oldIndex, int newIndex)
        {
            IPresenterItemSector sector = presenterItem as IPresenterItemSector;
            if (sector == null)
            {
                return;
            }

            // Read before the rebuild, while the list still holds the old order. Example: in [doc,
            // a1, a2, a3], a1 moving from section index 0 to 2 gives listIndex 1 and
            // displacedIndex 3, so a3 is reported as displaced.
            int listIndex = m_presenterItemList.IndexOf(sector);
            int displacedIndex = listIndex + newIndex - oldIndex;
            // An unlisted sector, an index outside the list, or an item that is not a sector at
            // that place makes the displaced sector null.
            IPresenterItemSector displacedSector = listIndex >= 0 && displacedIndex >= 0 && displacedIndex < m_presenterItemList.Count
                ? m_presenterItemList[displacedIndex] as IPresenterItemSector
                : null;

            RebuildPresenterItemList();

            if (SectorPositionChanged != null)
            {
                SectorPositionChanged(this, new SectorEventArgs(displacedSector), new SectorEventArgs(sector));
            }
        }

        #endregion
    }
}
