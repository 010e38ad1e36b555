/*
 * Lists local matches through a strategy that must be a LocalPresenterItemListerMatchStrategy:
 * DisplayContent refreshes it with the query manager's SearchContext, and match additions and
 * removals are forwarded to it. Both constructors subscribe UpdateCurrentItem to a static event,
 * which DetachFromCurrentMatch undoes, and a list change also calls UpdateCurrentItem. Editing
 * mode toggles every item's editable state.
 */
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session.Presenter;

namespace Renmevik.ViewModel.Organizer
{
    public class LocalPresenterItemListerViewModel : PresenterItemListerViewModelBase, IEditableViewModel
    {
        #region fields

        private IQueryManager m_queryManager;

        private bool m_isInEditingMode;

        #endregion

        #region Constructors

        public LocalPresenterItemListerViewModel(IQueryManager queryManager)
        {
            m_queryManager = Guard.ArgumentNull("queryManager", queryManager);
            // Subscribes to a static event, so the lister stays alive and keeps reacting until
            // DetachFromCurrentMatch.
            LocalPIMatchViewModel.CurrentMatchChanged += UpdateCurrentItem;
        }

        public LocalPresenterItemListerViewModel()
        {
            // Without a given query manager, one is built on this lister, so its queries refresh
            // this lister directly.
            m_queryManager = new QueryManagerBase(this);
            LocalPIMatchViewModel.CurrentMatchChanged += UpdateCurrentItem;
        }

        #endregion

        #region Override

        public override void DisplayContent()
        {
            // Without a strategy there is nothing to refresh.
            if (m_strategy != null)
                m_strategy.Refresh(m_queryManager.SearchContext);
        }

        #endregion

        #region Public

        /// <summary>
        /// true if the viewMode is in Editing mode
        /// </summary>
        public virtual bool IsInEditingMode
        {
            get => m_isInEditingMode;
            // Only this class and its subclasses set the mode, through EnterEditingMode and
            // LeaveEditingMode.
            protected set
            {
                m_isInEditingMode = value;
                RaisePropertyChanged("IsInEditingMode");
                // Every item's editable state follows the new value, after the notification.
                SetEditableAllItem(m_isInEditingMode);
            }
        }

        public void EnterEditingMode()
        {
            IsInEditingMode = true;
        }

        public void LeaveEditingMode()
        {
            // Selection is cleared before editing mode ends.
            DeselectAll();
            IsInEditingMode = false;
        }

        /// <summary>
        /// return the queryManager of this ViewModel
        /// </summary>
        public IQueryManager QueryManager
        {
            get
            {
                return m_queryManager;
            }
        }

        public void AddPresenterItemMatch(IPresenterItemMatch piMatch)
        {
            // The cast expects the applied strategy to be a LocalPresenterItemListerMatchStrategy;
            // with no strategy, the match is dropped.
            if (m_strategy != null)
            {
                ((LocalPresenterItemListerMatchStrategy)m_strategy).AddPresenterItemMatch(piMatch);
            }
        }

        public void RemovePresenterItemMatch(IPresenterItemMatch piMatch, int index)
        {
            if (m_strategy != null)
            {
                ((LocalPresenterItemListerMatchStrategy)m_strategy).RemovePresenterItemMatch(piMatch, index);
            }
        }

        /// <summary>
        /// Stops following the current local match (a static event), so a discarded lister can go.
        /// </summary>
        public void DetachFromCurrentMatch()
        {
            LocalPIMatchViewModel.CurrentMatchChanged -= UpdateCurrentItem;
        }

        #endregion

        #region Non public

        #region Fix Listview display

        protected override void PresenterItemListHasChanged()
        {
            base.PresenterItemListHasChanged();

            // The current item is reapplied after the base has handled the list change.
            UpdateCurrentItem();
        }
        #endregion Fix ListView display

        #endregion Non-Public
    }
}
