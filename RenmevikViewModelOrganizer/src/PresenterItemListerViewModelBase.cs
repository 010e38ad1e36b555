/*
 * A base view model for a paged, sortable list of presenter items. A swappable strategy object
 * supplies the items, the total count and bulk selection. ApplyStrategy subscribes to the
 * strategy's PropertyChanged. When the strategy reports a new PresenterItemList while the view
 * model is activated, the class raises its dependent notifications, ends a pending refresh,
 * completes a pending next-item request and restores the current item. Per-item selection and the
 * current-item marker are read from and written to each item's Extension view model.
 * InitPresenterContext wires navigation and filter events, so navigation changes reset the list
 * and qualifying filter changes start a refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Session.Tagger;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// Most list members read m_strategy, and several return null, 0, -1 or false until
    /// ApplyStrategy has supplied one. Members that index or enumerate PresenterItemList directly
    /// assume a strategy is already set.
    /// </summary>
    public abstract class PresenterItemListerViewModelBase :
            ContentListerWithPagingAndSortingViewModel,
            IPresenterItemListerViewModel
    {
        /// <summary>
        /// Registers the global SelectAll and DeselectAll bindings. It turns SearchInContext off,
        /// so a filter change refreshes only under the other conditions in
        /// FilterContext_PropertyChanged.
        /// </summary>
        public PresenterItemListerViewModelBase()
        {
            InitCommandBindings();
            SearchInContext = false;
        }

        /// <summary>
        /// A strategy of the same runtime type as the current one is ignored, and the existing
        /// instance stays in use. Otherwise the old strategy is unsubscribed and reset before the
        /// new one is attached, so it can no longer push list changes into this view model. No
        /// notifications are raised here; bindings update on the new strategy's next
        /// PresenterItemList change.
        /// </summary>
        public void ApplyStrategy(IPresenterItemListerStrategy itemListerStrategy)
        {
            Guard.ArgumentNull("itemListerStrategy", itemListerStrategy);

            if (m_strategy != null && m_strategy.GetType() == itemListerStrategy.GetType())
                return;

            if (m_strategy != null)
            {
                m_strategy.PropertyChanged -= Strategy_PropertyChanged;
                m_strategy.Reset();
            }

            m_strategy = itemListerStrategy;
            m_strategy.PropertyChanged += Strategy_PropertyChanged;
        }

        /// <summary>
        /// Runs when the strategy reports a new item list. The order matters: notifications go out
        /// first, then a pending next-item request is completed using the new page's items, then
        /// the current item is restored from that same list.
        /// </summary>
        protected virtual void PresenterItemListHasChanged()
        {
            // A refresh counts as finished only once the list comes from a retrieve token other
            // than the one recorded in Refresh. Example: Refresh records Id 7; a list change still
            // under token 7 keeps IsRefreshing true, and the first change under token 8 clears it.
            if (IsRefreshing && m_strategy.CurrentRetrieveToken != null)
                if (m_tokenIdBeforeRefresh != m_strategy.CurrentRetrieveToken.Id)
                    IsRefreshing = false;

            RaisePropertyChanged("PresenterItemList");
            RaisePropertyChanged("HasNoItem");
            RaisePropertyChanged("HasContentData");
            RaisePropertyChanged("ContentCount");
            RaiseCanExecuteChangedForSelectionDependantCommands();
            RaiseSelectionRelatedPropertiesChanged();

            // Completes a GetNextPresenterItemAsync call that had to turn the page; it raises the
            // event with the first item of the newly loaded page.
            NotifyGetNextPresenterItemCompleted();
            UpdateCurrentItem();
        }

        protected virtual void TotalItemCountHasChanged()
        {
            RaisePropertyChanged("TotalItemCount");
        }

        /// <summary>
        /// In this class IsRefreshing is set true by Refresh and false by
        /// PresenterItemListHasChanged. HandleNewSearchContext reads it so that overlapping
        /// refreshes are not started.
        /// </summary>
        public bool IsRefreshing
        {
            get { return m_isRefreshing; }

            protected set
            {
                if (m_isRefreshing == value)
                    return;

                m_isRefreshing = value;
                RaisePropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// The flag and token Id are recorded before base.Refresh, so any list change that follows
        /// can be compared against the pre-refresh token. If there is no current token, the Id
        /// recorded by an earlier refresh stays in place.
        /// </summary>
        public override void Refresh()
        {
            IsRefreshing = true;

            if (m_strategy.CurrentRetrieveToken != null)
                m_tokenIdBeforeRefresh = m_strategy.CurrentRetrieveToken.Id;

            base.Refresh();
        }

        /// <summary>
        /// Null until a strategy is applied; otherwise the strategy's current page of items.
        /// </summary>
        public IList<IPresenterItem> PresenterItemList
        {
            get { return m_strategy == null ? null : m_strategy.PresenterItemList; }
        }

        public long TotalItemCount
        {
            get { return m_strategy == null ? 0 : m_strategy.TotalItemCount; }
        }

        /// <summary>
        /// True when no strategy is applied, and otherwise when the strategy's list has no entries.
        /// </summary>
        public bool HasNoItem
        {
            get { return m_strategy == null || m_strategy.PresenterItemList.Count() == 0; }
        }

        /// <summary>
        /// The setter accepts null, or an item instance from the current list. A non-null value
        /// with no list throws InvalidOperationException, and an item not found in the list throws
        /// ArgumentOutOfRangeException. Clearing to null leaves the previous item's IsCurrent2 flag
        /// as it was.
        /// </summary>
        public virtual IPresenterItem CurrentItem
        {
            get { return m_currentItem; }

            set
            {
                if (value == m_currentItem)
                    return;

                // Keeps UpdateCurrentItem from overriding this assignment while it is in progress,
                // for example from handlers reacting to the notifications below.
                m_ignoreUpdateCurrentItem = true;

                if (value != null)
                {
                    if (PresenterItemList == null)
                        throw new InvalidOperationException();

                    List<IPresenterItem> presenterItemList = PresenterItemList.ToList();
                    // The lookup compares interface references, so an equal but distinct item
                    // object is rejected.
                    if (presenterItemList.Find(x => x == value) == null)
                        throw new ArgumentOutOfRangeException();

                    // The item's view model is flagged so UpdateCurrentItem can find it again
                    // after the list reloads; the previous current item's flag is cleared first.
                    IPresenterItemViewModel oldViewModel = m_currentItem == null ? null : m_currentItem.Extension as IPresenterItemViewModel;
                    if (oldViewModel != null)
                        oldViewModel.IsCurrent2 = false;

                    IPresenterItemViewModel viewModel = value.Extension as IPresenterItemViewModel;
                    if (viewModel != null)
                        viewModel.IsCurrent2 = true;
                }

                m_currentItem = value;

                RaisePropertyChanged("CurrentItem");
                // CurrentItemIndex is derived from CurrentItem, so it is announced with it.
                RaisePropertyChanged("CurrentItemIndex");

                m_ignoreUpdateCurrentItem = false;
            }
        }

        /// <summary>
        /// Returns -1 when there is no list or no current item. In the setter, an index at or
        /// beyond Count is silently ignored. Example: with 3 items, 5 does nothing, 2 selects the
        /// third item, and -1 clears the current item.
        /// </summary>
        public int CurrentItemIndex
        {
            get
            {
                return PresenterItemList == null || CurrentItem == null ? -1 : PresenterItemList.IndexOf(CurrentItem);
            }

            set
            {
                // A negative index clears the current item.
                if (value < 0)
                    CurrentItem = null;
                else if (PresenterItemList != null && PresenterItemList.Count > value)
                    CurrentItem = PresenterItemList[value];
            }
        }

        /// <summary>
        /// Defaults to true. Turning it on picks a current item immediately through
        /// UpdateCurrentItem. Turning it off leaves the existing current item in place but stops
        /// later list reloads from choosing one.
        /// </summary>
        public virtual bool HasAlwaysCurrentItem
        {
            get { return m_hasAlwaysCurrentItem; }
            set
            {
                if (m_hasAlwaysCurrentItem == value)
                    return;

                m_hasAlwaysCurrentItem = value;

                if (m_hasAlwaysCurrentItem)
                    UpdateCurrentItem();
            }
        }

        /// <summary>
        /// When true, every FormattedFilter change triggers a refresh, even while navigation is
        /// active.
        /// </summary>
        public bool SearchInContext
        {
            get;
            set;
        }

        /// <summary>
        /// Requires a context with a non-null SearchContext. It stores the context, then subscribes
        /// to the navigation manager, the filter context and the navigation context. If a sorting
        /// view model exists, it also binds that view model to the same search context.
        /// </summary>
        public virtual void InitPresenterContext(IPresenterContext presenterContext)
        {
            if (presenterContext == null || presenterContext.SearchContext == null)
                throw new ArgumentNullException("Cannot InitSearchContext with null in PresenterItemListerViewModel");

            m_presenterContext = presenterContext;
            RegisterNavigationManagerPropertyChange();
            RegisterFilterContextPropertyChange();
            RegisterNavigationContextPropertyChange();

            if (SortingViewModel != null)
                SortingViewModel.InitSortingContext(m_presenterContext.SearchContext);
        }

        /// <summary>
        /// Finds the item whose ContentReference equals the reference using ==, and returns the
        /// item after it on this page. Example: with [A, B, C], B gives C and C gives null. LINQ
        /// First throws InvalidOperationException when no item matches.
        /// </summary>
        public virtual IPresenterItem GetNextPresenterItem(DCPReference reference)
        {
            IPresenterItem presenterItem = PresenterItemList.First(x => { return x.ContentReference == reference; });
            int presenterItemIndex = PresenterItemList.IndexOf(presenterItem);

            int nextPresenterItemIndex = presenterItemIndex + 1;
            if (nextPresenterItemIndex < PresenterItemList.Count)
                return PresenterItemList[nextPresenterItemIndex];

            return null;
        }

        /// <summary>
        /// Delivers its result through GetNextPresenterItemCompleted rather than a return value. A
        /// null reference yields the first item. On the last item of a page, it requests the next
        /// page and answers later from PresenterItemListHasChanged. In any other case, it answers
        /// with the following item once the dispatcher runs.
        /// </summary>
        public virtual void GetNextPresenterItemAsync(DCPReference reference)
        {
            if (reference == null && GetNextPresenterItemCompleted != null)
            {
                // BeginInvoke queues the handler on the dispatcher, so it runs after this call
                // returns rather than inside it.
                ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() =>
                    GetNextPresenterItemCompleted(this, new EventArgs<IPresenterItem>(PresenterItemList.First()))));

                return;
            }

            if (IsLastPresenterItemOnPage(reference))
            {
                if (PagingViewModel != null)
                {
                    // Set before the page index changes, so that the list change which the new
                    // page causes finds the request pending. Without a paging view model, nothing
                    // is raised.
                    m_doNotifyGetNextPresenterItemCompleted = true;
                    PagingViewModel.IncrementPageIndex();
                }
            }
            else if (GetNextPresenterItemCompleted != null)
                ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The lookup is repeated inside the queued action, so it uses the list as
                        // it stands when the action runs. If the item is then last, no event is
                        // raised.
                        IPresenterItem presenterItem = PresenterItemList.First(x => { return x.ContentReference == reference; });
                        List<IPresenterItem> presenterItemList = PresenterItemList.ToList();
                        int presenterItemIndex = presenterItemList.IndexOf(presenterItem);
                        int nextPresenterItemIndex = presenterItemIndex + 1;
                        if (nextPresenterItemIndex < presenterItemList.Count)
                            GetNextPresenterItemCompleted(this, new EventArgs<IPresenterItem>(presenterItemList[nextPresenterItemIndex]));
                    }));
        }

        public event EventHandler<EventArgs<IPresenterItem>> GetNextPresenterItemCompleted;

        /// <summary>
        /// Fires at most once per pending request, and only once the new list has items; an empty
        /// list keeps the request pending for the next change. The flag is cleared before raising,
        /// so a handler that causes another list change does not trigger a second completion.
        /// </summary>
        private void NotifyGetNextPresenterItemCompleted()
        {
            if (m_doNotifyGetNextPresenterItemCompleted && PresenterItemList.Count() > 0)
            {
                m_doNotifyGetNextPresenterItemCompleted = false;

                if (GetNextPresenterItemCompleted != null)
                    GetNextPresenterItemCompleted(this, new EventArgs<IPresenterItem>(PresenterItemList.First()));
            }
        }

        /// <summary>
        /// True only for the last item of the last page; false whenever there is no paging view
        /// model.
        /// </summary>
        public virtual bool IsLastPresenterItem(DCPReference reference)
        {
            return PagingViewModel != null && IsLastPresenterItemOnPage(reference) && PagingViewModel.IsLastPage;
        }

        /// <summary>
        /// Compares the item's index with the last index. Example: with 4 items, a reference at
        /// index 3 gives true. An unknown reference gives -1, which matches only when the list is
        /// empty.
        /// </summary>
        public virtual bool IsLastPresenterItemOnPage(DCPReference reference)
        {
            int presenterItemIndex = GetPresenterItemIndexInList(reference);

            return PresenterItemList.Count() - 1 == presenterItemIndex;
        }

        public virtual bool IsPresenterItemInList(DCPReference reference)
        {
            return PresenterItemList.FirstOrDefault(x => { return x.ContentReference == reference; }) != null;
        }

        /// <summary>
        /// Returns the index of the first item whose ContentReference equals the reference, or -1
        /// when none matches.
        /// </summary>
        public virtual int GetPresenterItemIndexInList(DCPReference reference)
        {
            IPresenterItem currentPresenterItem = PresenterItemList.FirstOrDefault(x => { return x.ContentReference == reference; });
            if (currentPresenterItem != null)
                return PresenterItemList.IndexOf(currentPresenterItem);

            return -1;
        }

        /// <summary>
        /// Builds a new snapshot on every read, so the returned collection does not follow later
        /// selection changes. Bindings pick up changes through the SelectedPresenterItems
        /// notification raised by RaiseSelectionRelatedPropertiesChanged.
        /// </summary>
        public virtual ReadOnlyObservableCollection<IPresenterItem> SelectedPresenterItems
        {
            get { return new ReadOnlyObservableCollection<IPresenterItem>(new ObservableCollection<IPresenterItem>(SelectedPresenterItemList)); }
        }

        protected List<IPresenterItem> SelectedPresenterItemList
        {
            get
            {
                if (m_strategy != null)
                {
                    // A non-null Extension is cast directly to IPresenterItemViewModel, so an
                    // Extension of any other type throws InvalidCastException. Items with no
                    // Extension count as unselected.
                    var selectedItem = m_strategy.PresenterItemList.Where(x => { return x.Extension != null && ((IPresenterItemViewModel)x.Extension).IsSelected; });
                    return new List<IPresenterItem>(selectedItem);
                }

                return new List<IPresenterItem>();
            }
        }

        public virtual IPresenterItem SelectedPresenterItem
        {
            get
            {
                // The first selected item in list order, or null when none is selected.
                if (m_strategy != null)
                    return m_strategy.PresenterItemList.FirstOrDefault(x => { return x.Extension != null && ((IPresenterItemViewModel)x.Extension).IsSelected; });

                return null;
            }
        }

        public bool IsPresenterItemSelected(IPresenterItem item)
        {
            IPresenterItemViewModel viewModel = item.Extension as IPresenterItemViewModel;
            return viewModel != null && viewModel.IsSelected;
        }

        /// <summary>
        /// An index at or beyond Count, or a missing strategy or list, gives false instead of an
        /// exception.
        /// </summary>
        public bool IsPresenterItemSelected(int index)
        {
            return m_strategy != null && m_strategy.PresenterItemList != null &&
                m_strategy.PresenterItemList.Count > index && IsPresenterItemSelected(m_strategy.PresenterItemList[index]);
        }

        /// <summary>
        /// The single-item form raises selection notifications itself. The list form below raises
        /// them once after the whole batch.
        /// </summary>
        public bool DeselectPresenterItem(IPresenterItem item)
        {
            bool success = DoDeselectPresenterItem(item);

            RaiseCanExecuteChangedForSelectionDependantCommands();
            RaiseSelectionRelatedPropertiesChanged();

            return success;
        }

        public bool DeselectPresenterItem(int index)
        {
            return m_strategy != null && m_strategy.PresenterItemList != null &&
                m_strategy.PresenterItemList.Count > index && DeselectPresenterItem(m_strategy.PresenterItemList[index]);
        }

        /// <summary>
        /// Static, and raises no notifications; callers do that. It reads IsSelected back, so a
        /// view model that refuses the change reports failure. An item without an
        /// IPresenterItemViewModel extension returns false.
        /// </summary>
        private static bool DoDeselectPresenterItem(IPresenterItem item)
        {
            IPresenterItemViewModel viewModel = item.Extension as IPresenterItemViewModel;
            if (viewModel == null)
                return false;

            viewModel.IsSelected = false;

            return !viewModel.IsSelected;
        }

        /// <summary>
        /// Because of &amp;&amp; short-circuiting, items after the first failure are not touched.
        /// Example: for [A, B, C] where B fails, C keeps its selection and the result is false.
        /// </summary>
        public bool DeselectPresenterItems(IList<IPresenterItem> items)
        {
            bool succeed = true;

            foreach (IPresenterItem item in items)
                succeed = succeed && DoDeselectPresenterItem(item);

            RaiseCanExecuteChangedForSelectionDependantCommands();
            RaiseSelectionRelatedPropertiesChanged();

            return succeed;
        }

        public bool CanDeselectPresenterItem(IPresenterItem item)
        {
            return IsPresenterItemSelected(item);
        }

        public bool CanDeselectPresenterItem(int index)
        {
            return IsPresenterItemSelected(index);
        }

        public bool SelectPresenterItem(IPresenterItem item)
        {
            bool success = DoSelectPresenterItem(item);

            RaiseCanExecuteChangedForSelectionDependantCommands();
            RaiseSelectionRelatedPropertiesChanged();

            return success;
        }

        public bool SelectPresenterItem(int index)
        {
            return m_strategy != null && m_strategy.PresenterItemList != null &&
                m_strategy.PresenterItemList.Count > index && SelectPresenterItem(m_strategy.PresenterItemList[index]);
        }

        /// <summary>
        /// Does not consult IsSelectionAllowed or CanSelectPresenterItem. It reads IsSelected back
        /// to confirm the change took effect.
        /// </summary>
        private static bool DoSelectPresenterItem(IPresenterItem item)
        {
            IPresenterItemViewModel viewModel = item.Extension as IPresenterItemViewModel;
            if (viewModel == null)
                return false;

            viewModel.IsSelected = true;

            return viewModel.IsSelected;
        }

        public bool SelectPresenterItems(IList<IPresenterItem> items)
        {
            bool succeed = true;

            foreach (IPresenterItem item in items)
                succeed = succeed && DoSelectPresenterItem(item);

            RaiseCanExecuteChangedForSelectionDependantCommands();
            RaiseSelectionRelatedPropertiesChanged();

            return succeed;
        }

        /// <summary>
        /// The item must be the same instance as one in the strategy's current list, must not
        /// already be selected, and selection must be allowed.
        /// </summary>
        public bool CanSelectPresenterItem(IPresenterItem item)
        {
            return IsSelectionAllowed && !IsPresenterItemSelected(item) && PresenterItemBelongsToList(item);
        }

        public bool CanSelectPresenterItem(int index)
        {
            return m_strategy != null && m_strategy.PresenterItemList != null &&
                 m_strategy.PresenterItemList.Count > index && CanSelectPresenterItem(m_strategy.PresenterItemList[index]);
        }

        public ICommand SelectAllCommand
        {
            get { return PresenterCommands.SelectAllCommand; }
        }

        /// <summary>
        /// Marking the routed command as handled stops it from travelling further once the
        /// selection has been changed here.
        /// </summary>
        private void SelectAll_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            SelectAll();
            e.Handled = true;
        }
        
        private void SelectAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSelectAll;
        }

        /// <summary>
        /// Bulk selection is delegated to the strategy. Any exception is passed to SystemUIHandler,
        /// cast to IErrorReporter, and not rethrown to the command caller. With no strategy,
        /// nothing happens and no notifications are raised.
        /// </summary>
        public void SelectAll()
        {
            try
            {
                if (m_strategy != null)
                {
                    m_strategy.SelectAll();

                    RaiseCanExecuteChangedForSelectionDependantCommands();
                    RaiseSelectionRelatedPropertiesChanged();
                }
            }
            catch (Exception ex)
            {
                ((IErrorReporter)SystemUIHandler).ReportException(ex);
            }
        }

        /// <summary>
        /// False until a strategy exists, and false whenever IsSelectionAllowed is false, whatever
        /// the strategy reports.
        /// </summary>
        public bool CanSelectAll
        {
            get
            {
                bool canSelectAll = false;

                if (m_strategy != null)
                    canSelectAll = IsSelectionAllowed && m_strategy.CanSelectAll();

                return canSelectAll;
            }
        }

        public ICommand DeselectAllCommand
        {
            get { return PresenterCommands.DeselectAllCommand; }
        }

        private void DeselectAll_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            DeselectAll();
            e.Handled = true;
        }
        
        private void DeselectAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanDeselectAll;
        }

        /// <summary>
        /// Mirrors SelectAll: it delegates to the strategy, refreshes command and selection
        /// notifications, and reports exceptions instead of throwing them.
        /// </summary>
        public void DeselectAll()
        {
            try
            {
                if (m_strategy != null)
                {
                    m_strategy.DeselectAll();

                    RaiseCanExecuteChangedForSelectionDependantCommands();
                    RaiseSelectionRelatedPropertiesChanged();
                }
            }
            catch (Exception ex)
            {
                ((IErrorReporter)SystemUIHandler).ReportException(ex);
            }
        }

        public bool CanDeselectAll
        {
            get
            {
                bool canDeselectAll = false;

                if (m_strategy != null)
                    canDeselectAll = IsSelectionAllowed && m_strategy.CanDeselectAll();

                return canDeselectAll;
            }
        }

        /// <summary>
        /// Toggling is not offered by default; subclasses override both this command and
        /// CanToggleSelection together.
        /// </summary>
        public virtual ICommand ToggleSelectionCommand
        {
            get { return null; }
        }

        public virtual bool CanToggleSelection
        {
            get { return false; }
        }

        #region IItemSelectionViewModel Implementation

        /// <summary>
        /// Considers only the items in the strategy's current list, so selections on other pages
        /// are not counted here.
        /// </summary>
        public bool HasItemSelected
        {
            get { return m_strategy == null ? false : m_strategy.PresenterItemList.Any(x => x.Extension != null && ((IPresenterItemViewModel)x.Extension).IsSelected); }
        }

        public int SelectedItemCount
        {
            get { return m_strategy == null ? 0 : m_strategy.PresenterItemList.Count(x => x.Extension != null && ((IPresenterItemViewModel)x.Extension).IsSelected); }
        }

        public virtual bool IsSelectionAllowed
        {
            get { return true; }
        }

        public virtual bool IsMultipleSelectionAllowed
        {
            get { return true; }
        }

        /// <summary>
        /// Returns null by default; the typed snapshot is available through SelectedPresenterItems.
        /// </summary>
        public virtual ReadOnlyObservableCollection<object> SelectedItems
        {
            get { return null; }
        }

        public virtual object SelectedItem
        {
            get { return SelectedPresenterItem; }
        }

        /// <summary>
        /// Any object that is not an IPresenterItem is reported as not selected.
        /// </summary>
        public bool IsItemSelected(object item)
        {
            return item is IPresenterItem ? IsPresenterItemSelected(item as IPresenterItem) : false;
        }

        public bool DeselectItem(object item)
        {
            bool success = DoDeselectItem(item);

            RaiseCanExecuteChangedForSelectionDependantCommands();
            RaiseSelectionRelatedPropertiesChanged();

            return success;
        }

        /// <summary>
        /// A non-IPresenterItem entry counts as a failure, and because of short-circuiting it stops
        /// processing of the entries after it.
        /// </summary>
        public bool DeselectItems(IEnumerable items)
        {
            bool succeed = true;

            foreach (object item in items)
                succeed = succeed && DoDeselectItem(item);

            RaiseCanExecuteChangedForSelectionDependantCommands();
            RaiseSelectionRelatedPropertiesChanged();

            return succeed;
        }

        public bool SelectItem(object item)
        {
            bool success = DoSelectItem(item);

            RaiseCanExecuteChangedForSelectionDependantCommands();
            RaiseSelectionRelatedPropertiesChanged();

            return success;
        }

        public bool SelectItems(IEnumerable items)
        {
            bool succeed = true;

            foreach (object item in items)
                succeed = succeed && DoSelectItem(item);

            RaiseCanExecuteChangedForSelectionDependantCommands();
            RaiseSelectionRelatedPropertiesChanged();

            return succeed;
        }

        #endregion

        #region IContentListerViewModel implementation

        /// <summary>
        /// Clears the strategy's retrieval cache, then its items, then the paging position and
        /// total count. The navigation handlers below call this so that a new tree or path starts
        /// from the first page.
        /// </summary>
        public override void Reset()
        {
            ClearDataRetrieverCache();
            ClearContent();
            if (PagingViewModel != null)
                PagingViewModel.ResetPageIndexAndTotalItemCount();
        }

        /// <summary>
        /// Only the strategy's items are reset; paging state is left as it is.
        /// </summary>
        public override void ClearContent()
        {
            if (m_strategy != null)
                m_strategy.Reset();
        }

        public override bool HasContentData
        {
            get
            {
                return m_strategy != null && m_strategy.PresenterItemList.Count() != 0;
            }
        }

        /// <summary>
        /// Returns -1 when no strategy is applied, which is distinct from 0 for an empty list.
        /// </summary>
        public override int ContentCount
        {
            get
            {
                return m_strategy == null ? -1 : m_strategy.PresenterItemList.Count();
            }
        }
        #endregion

        protected override void ClearDataRetrieverCache()
        {
            if (m_strategy != null)
                m_strategy.ClearDataRetrieverCache();
        }

        /// <summary>
        /// Only the two bulk commands are re-evaluated here; subclasses override this to add their
        /// own selection-dependent commands.
        /// </summary>
        protected virtual void RaiseCanExecuteChangedForSelectionDependantCommands()
        {
            RaiseCanExecuteChanged(SelectAllCommand);
            RaiseCanExecuteChanged(DeselectAllCommand);
        }

        protected virtual void RaiseSelectionRelatedPropertiesChanged()
        {
            RaisePropertyChanged("HasItemSelected");
            RaisePropertyChanged("SelectedItemCount");
            RaisePropertyChanged("SelectedItems");
            RaisePropertyChanged("SelectedItem");
            RaisePropertyChanged("SelectedPresenterItems");
            RaisePropertyChanged("SelectedPresenterItem");
        }

        /// <summary>
        /// Skips null entries and items whose Extension is not an IPresenterItemViewModel.
        /// </summary>
        protected void SetEditableAllItem(bool isEditable)
        {
            if (m_strategy != null)
            {
                foreach (IPresenterItem presenterItem in m_strategy.PresenterItemList)
                {
                    if (presenterItem != null && presenterItem.Extension is IPresenterItemViewModel)
                        (presenterItem.Extension as IPresenterItemViewModel).IsEditable = isEditable;
                }
            }
        }

        /// <summary>
        /// Skipped while CurrentItem is being assigned, and whenever HasAlwaysCurrentItem is off.
        /// An empty or missing list clears the current item. Otherwise it prefers the item whose
        /// view model carries IsCurrent2, and falls back to the first item. Example: after a reload
        /// to [X, Y, Z], with Y flagged, Y becomes current; with no flag, X does.
        /// </summary>
        protected void UpdateCurrentItem()
        {
            if (m_ignoreUpdateCurrentItem)
                return;

            if (!HasAlwaysCurrentItem)
                return;

            if (PresenterItemList == null || PresenterItemList.Count() == 0)
            {
                CurrentItem = null;
                return;
            }

            IPresenterItem presenterItem = PresenterItemList.ToList().Find(x => x.Extension != null && (x.Extension as IPresenterItemViewModel).IsCurrent2);

            // Only a missing flagged item is replaced, and it is replaced with the first item.
            if (presenterItem == null || !PresenterItemList.Contains(presenterItem))
            {
                if (presenterItem == null)
                    presenterItem = PresenterItemList.First();
            }

            CurrentItem = presenterItem;
        }

        private void RegisterNavigationManagerPropertyChange()
        {
            if (m_presenterContext != null)
                m_presenterContext.NavigationManager.PropertyChanged += NavigationManager_PropertyChanged;
        }

        /// <summary>
        /// A new CurrentNavigationTree invalidates the whole list, so the list is reset instead of
        /// refreshed.
        /// </summary>
        private void NavigationManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "CurrentNavigationTree"))
                Reset();
        }

        protected void RegisterNavigationContextPropertyChange()
        {
            if (m_presenterContext != null)
                m_presenterContext.SearchContext.NavigationContext.PropertyChanged += NavigationContext_PropertyChanged;
        }

        private void NavigationContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "NavigationPath"))
                Reset();
        }

        protected void RegisterFilterContextPropertyChange()
        {
            if (m_presenterContext != null)
            {
                m_presenterContext.SearchContext.FilterContext.PropertyChanged += FilterContext_PropertyChanged;
                m_presenterContext.SearchContext.FilterContext.ClientRefreshRequested += FilterContext_ClientRefreshRequested;
            }
        }

        /// <summary>
        /// Refreshes when SearchInContext is on, when there is no active navigation, or when the
        /// filter has no string filter source with the context's document flag. Otherwise a
        /// FormattedFilter change leaves the list as it is.
        /// </summary>
        private void FilterContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "FormattedFilter"))
            {
                if (SearchInContext || !m_presenterContext.SearchContext.NavigationContext.HasNavigation
                    || !m_presenterContext.SearchContext.FilterContext.HasStringFilterSource(m_presenterContext.DocumentFilterSourceFlag))
                    HandleNewSearchContext();
            }
        }

        /// <summary>
        /// Reloads only the current page, and only when CanRefresh allows it.
        /// </summary>
        private void FilterContext_ClientRefreshRequested(object source)
        {
            if (CanRefresh)
                RefreshCurrentPage();
        }

        /// <summary>
        /// Ignores the request while a refresh is already running, so rapid filter changes do not
        /// start overlapping refreshes.
        /// </summary>
        private void HandleNewSearchContext()
        {
            if (!IsRefreshing)
                Refresh();
        }

        /// <summary>
        /// Membership is tested by reference against the strategy's current list only.
        /// </summary>
        private bool PresenterItemBelongsToList(IPresenterItem presenterItem)
        {
            if (m_strategy != null)
            {
                foreach (IPresenterItem item in m_strategy.PresenterItemList)
                    if (presenterItem == item)
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Goes through the public DeselectPresenterItem, so each item also raises selection
        /// notifications. DoSelectItem uses the static helper, which raises none.
        /// </summary>
        private bool DoDeselectItem(object item)
        {
            return (item is IPresenterItem) ? DeselectPresenterItem((IPresenterItem)item) : false;
        }

        private bool DoSelectItem(object item)
        {
            return (item is IPresenterItem) ? DoSelectPresenterItem((IPresenterItem)item) : false;
        }

        /// <summary>
        /// Binds the shared presenter commands to the handlers above, so invoking them routes to
        /// SelectAll and DeselectAll.
        /// </summary>
        private void InitCommandBindings()
        {
            AddGlobalCommandBinding(SelectAllCommand, SelectAll_Execute, SelectAll_CanExecute);
            AddGlobalCommandBinding(DeselectAllCommand, DeselectAll_Execute, DeselectAll_CanExecute);
        }

        private void Strategy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Strategy changes are ignored while the view model is not activated. A list change in
            // that state does not update bindings, end a refresh or complete a pending next-item
            // request.
            if (IsActivated)
            {
                if (BindableObject.IsProperty(sender, e, "PresenterItemList"))
                    PresenterItemListHasChanged();
                else if (BindableObject.IsProperty(sender, e, "TotalItemCount"))
                    TotalItemCountHasChanged();
            }
        }

        /// <summary>
        /// The explicit interface member forwards to the base class implementation.
        /// </summary>
        bool IContentListerLayoutViewModel.CanDisplayContentListLayout(ContentListLayoutEnum contentListLayout)
        {
            return base.CanDisplayContentListLayout(contentListLayout);
        }

        #region Fields
        /// <summary>
        /// Set by InitPresenterContext; the filter handler assumes it is non-null.
        /// </summary>
        protected IPresenterContext m_presenterContext;
        protected IPresenterItemListerStrategy m_strategy;
        /// <summary>
        /// True while a GetNextPresenterItemAsync call is waiting for the next page to load.
        /// </summary>
        private bool m_doNotifyGetNextPresenterItemCompleted = false;
        /// <summary>
        /// Re-entrancy guard raised by the CurrentItem setter for the duration of an assignment.
        /// </summary>
        private bool m_ignoreUpdateCurrentItem = false;
        /// <summary>
        /// Defaults to true, so a freshly loaded list receives a current item unless this is turned
        /// off.
        /// </summary>
        private bool m_hasAlwaysCurrentItem = true;
        protected IPresenterItem m_currentItem;
        private bool m_isRefreshing = false;
        /// <summary>
        /// The retrieve token Id captured by Refresh; PresenterItemListHasChanged compares against
        /// it to detect that new data has arrived.
        /// </summary>
        private long m_tokenIdBeforeRefresh = 0;
        #endregion
    }
}
