/*
 * Abstract lister of presenter items that adds an editing mode, keyword unassignment on the
 * selection, and paging and item-count sync on top of its base lister. DisplayContent copies the
 * context's managers and the paging view model's next index range into the strategy and refreshes
 * it; when the total count changes, the strategy's count is pushed back into the paging view model
 * and the item counter. Editing mode and the frozen state together gate selection and the
 * UnassignKeyword command, whose CanExecute is re-raised whenever either changes.
 */
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Common.PseudoDynamicLinq;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
  public abstract class PresenterItemListerViewModel: PresenterItemListerViewModelBase,
                                                      IPresenterItemListerViewModel
  {
    #region Constructors
    /// <summary>
    /// Layout flags are computed before command bindings are added; the counter view model is
    /// stored without a null check and is dereferenced in TotalItemCountHasChanged.
    /// </summary>
    public PresenterItemListerViewModel(IPresenterItemCounterViewModel presenterItemCounterViewModel) : base()
    {
      m_presenterItemCounterViewModel = presenterItemCounterViewModel;
      m_isInEditingMode = false;
      m_isUpdatingItem = false;
      ConfigDefaultPresenterItemLayoutFlags();
      InitCommandBindings();
    }
    #endregion

    #region Overrides

    protected override void PresenterItemListHasChanged()
    {
      base.PresenterItemListHasChanged();
    }

    /// <summary>
    /// Only acts when a strategy is set. The paging view model is updated when the strategy reports
    /// 0 items or a count that differs from its own, e.g. paging 40 and strategy 35 gives 35; equal
    /// non-zero counts skip the call. The counter is then told the new count for the current
    /// navigation path and filter context.
    /// </summary>
    protected override void TotalItemCountHasChanged()
    {
      base.TotalItemCountHasChanged();
      if (m_strategy != null)
      {
        Renmevik.ViewModel.Session.PagingViewModel pagingViewModel = this.PagingViewModel as Renmevik.ViewModel.Session.PagingViewModel;
        if (pagingViewModel != null)
        {
          if (m_strategy.TotalItemCount == 0 || pagingViewModel.TotalItemCount != m_strategy.TotalItemCount)
          {
            pagingViewModel.ChangeTotalItemCount(m_strategy.TotalItemCount, false);
          }
        }
        m_presenterItemCounterViewModel.UpdateFilterContextPresenterItemCount(m_presenterContext.SearchContext.NavigationContext.NavigationPath,
                                                                              m_presenterContext.SearchContext.FilterContext,
                                                                              m_strategy.TotalItemCount,
                                                                              m_presenterContext.DocumentIsTarget);
      }
    }

    /// <summary>
    /// Nothing happens without a strategy or while not activated. The strategy gets its managers
    /// and index range before Refresh, so the refresh loads the range the paging view model reports
    /// next.
    /// </summary>
    public override void DisplayContent()
    {
      if (m_strategy != null && this.IsActivated)
      {
        m_presenterItemCounterViewModel.HideNavigationPathPresenterItemCountIfDoesNotMatch(m_presenterContext.SearchContext.NavigationContext.NavigationPath,
                                                                                           m_presenterContext.DocumentIsTarget);

        m_strategy.SessionManager = m_presenterContext.SessionManager;
        m_strategy.LocationManager = m_presenterContext.LocationManager;
        m_strategy.StartIndex = this.PagingViewModel.GetNextStartItemIndex();
        m_strategy.EndIndex = this.PagingViewModel.GetNextEndItemIndex();
        m_strategy.Refresh(m_presenterContext.SearchContext);
      }
    }

    /// <summary>
    /// Selection needs editing mode and an unfrozen list.
    /// </summary>
    public override bool IsSelectionAllowed
    {
      get { return this.IsInEditingMode && !this.IsFrozen; }
    }
    #endregion

    #region Public Members

    public ICommand UnassignKeywordCommand
    {
      get { return PresenterCommands.UnassignKeywordCommand; }
    }

    /// <summary>
    /// A parameter that is not a KeywordManageViewModel becomes null, so nothing is unassigned, but
    /// the event is still marked handled.
    /// </summary>
    private void UnassignKeyword_Execute(object sender, ExecutedRoutedEventArgs e)
    {
      UnassignKeyword(e.Parameter as KeywordManageViewModel);
      e.Handled = true;
    }

    private void UnassignKeyword_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = CanUnassignKeyword(e.Parameter as KeywordManageViewModel);
    }

    public void UnassignKeyword(KeywordManageViewModel keywordManageViewModel)
    {
      if (keywordManageViewModel != null)
      {
        keywordManageViewModel.UnassignKeyword(this.SelectedPresenterItemList);
      }
    }

    /// <summary>
    /// False for a missing or empty keyword; otherwise needs editing mode, an unfrozen list and at
    /// least one selected item, e.g. two selected items in editing mode give true.
    /// </summary>
    public bool CanUnassignKeyword(KeywordManageViewModel keywordManageViewModel)
    {
      if (keywordManageViewModel == null ||
          keywordManageViewModel.Keyword == null || keywordManageViewModel.Keyword.IsEmpty)
      {
        return false;
      }

      return IsInEditingMode && !this.IsFrozen && SelectedPresenterItemList.Count > 0;
    }

    public bool IsUpdatingItem
    {
      get { return m_isUpdatingItem; }
      protected set
      {
        m_isUpdatingItem = value;
        RaisePropertyChanged("IsUpdatingItem");
      }
    }
    #endregion

    #region IPresenterItemEditionViewModel implementation

    public bool IsEditingAllowed
    {
      get { return true; }
    }

    /// <summary>
    /// The setter re-raises CanExecute for selection-based commands and passes the new mode to
    /// SetEditableAllItem.
    /// </summary>
    public virtual bool IsInEditingMode
    {
      get { return m_isInEditingMode; }
      protected set
      {
        m_isInEditingMode = value;
        RaisePropertyChanged("IsInEditingMode");
        RaiseCanExecuteChangedForSelectionDependantCommands();
        SetEditableAllItem(m_isInEditingMode);
      }
    }

    public void EnterEditingMode()
    {
      IsInEditingMode = true;
    }

    /// <summary>
    /// Deselects before leaving, so no selection survives into a mode where IsSelectionAllowed is
    /// false.
    /// </summary>
    public void LeaveEditingMode()
    {
      DeselectAll();
      IsInEditingMode = false;
    }
    #endregion

    #region IContentListerViewModel

    /// <summary>
    /// Selection exists only in editing mode, so deselection is done there before the base clears
    /// the list.
    /// </summary>
    public override void ClearContent()
    {
      if (m_isInEditingMode)
      {
        DeselectAll();
      }

      base.ClearContent();
    }


    #endregion

    #region IContentListerViewModel Implementation

    /// <summary>
    /// The base call comes first so ConfigDefaultPresenterItemLayoutFlags reads the layout after
    /// the base has handled it; the new flags are then applied to the items already listed.
    /// </summary>
    public override void DisplayContentListLayout(ContentListLayoutEnum contentListLayout)
    {
      base.DisplayContentListLayout(contentListLayout);
      ConfigDefaultPresenterItemLayoutFlags();
      ConfigPresenterItemListWithDefaultPresenterItemLayoutFlags();
    }

    /// <summary>
    /// Items whose Extension is not an IPresenterItemViewModel are left unchanged.
    /// </summary>
    protected void ConfigPresenterItemListWithDefaultPresenterItemLayoutFlags()
    {
      if (m_strategy != null)
      {
        foreach (IPresenterItem presenterItem in m_strategy.PresenterItemList)
        {
          if (presenterItem.Extension is IPresenterItemViewModel)
          {
            (presenterItem.Extension as IPresenterItemViewModel).PresenterItemLayout = m_defaultPresenterItemLayoutFlags;
          }
        }
      }
    }
    #endregion

    #region Events Handlers
    /// <summary>
    /// When the page size changes in editing mode, CanExecute of the selection-based commands is
    /// re-raised; outside editing mode it is left alone.
    /// </summary>
    protected override void PagingViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      base.PagingViewModel_PropertyChanged(sender, e);
      if (BindableObject.IsProperty(sender, e, "ItemPerPage") && IsInEditingMode)
      {
        RaiseCanExecuteChangedForSelectionDependantCommands();
      }
    }
    #endregion

    #region Internal Methods

    /// <summary>
    /// MiniList maps to ListItem; every other layout leaves the flags at None.
    /// </summary>
    private void ConfigDefaultPresenterItemLayoutFlags()
    {
      PresenterItemLayoutEnum presenterItemLayoutFlags = PresenterItemLayoutEnum.None;

      if (ContentListLayout == ContentListLayoutEnum.MiniList)
      {
        presenterItemLayoutFlags |= PresenterItemLayoutEnum.ListItem;
      }

      m_defaultPresenterItemLayoutFlags = presenterItemLayoutFlags;
    }

    protected override void RaiseCanExecuteChangedForSelectionDependantCommands()
    {
      base.RaiseCanExecuteChangedForSelectionDependantCommands();
      RaiseCanExecuteChanged(UnassignKeywordCommand);
    }

    /// <summary>
    /// Outside editing mode UnassignKeyword cannot execute whatever the frozen state, so re-raising
    /// CanExecute is skipped.
    /// </summary>
    protected override void NotifyChangeForNewFrozenState()
    {
      base.NotifyChangeForNewFrozenState();
      if (IsInEditingMode)
      {
        RaiseCanExecuteChangedForSelectionDependantCommands();
      }
    }

    private void InitCommandBindings()
    {
      AddGlobalCommandBinding(UnassignKeywordCommand, UnassignKeyword_Execute, UnassignKeyword_CanExecute);
    }
    #endregion

    #region IContentListerLayoutViewModel Implementation
    bool IContentListerLayoutViewModel.CanDisplayContentListLayout(Renmevik.ViewModel.Session.ContentListLayoutEnum contentListLayout)
    {
      return base.CanDisplayContentListLayout(contentListLayout);
    }
    #endregion

    #region Fields
    /// <summary>
    /// Flags applied to each item's view model by
    /// ConfigPresenterItemListWithDefaultPresenterItemLayoutFlags.
    /// </summary>
    protected PresenterItemLayoutEnum    m_defaultPresenterItemLayoutFlags;
    protected IPresenterItemCounterViewModel m_presenterItemCounterViewModel;
    private bool            m_isInEditingMode;
    private bool            m_isUpdatingItem;
    #endregion // Fields
  }
}
