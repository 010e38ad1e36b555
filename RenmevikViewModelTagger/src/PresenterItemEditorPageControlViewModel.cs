/*
 * Drives a two-editor pager from the navigator by listening to its PropertyChanged. On a new
 * selection or a new shown list, UpdatePages points the current editor at the selected item and
 * the next editor at the item one index later. PageCount, IsMultiSection and SelectedPresenterItem
 * read straight through to the navigator, and their change notices are forwarded from the
 * navigator's own. The two editors are created once and reused for every page. Disposing unhooks
 * the handler and clears both editors' items.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// The item editor as pages over the navigator's shown list: page i edits its item i, the
    /// current page is the navigator's selection, and the next page's editor holds the item after
    /// it. A new selection turns the page (PageChanged with its index).
    /// </summary>
    public class PresenterItemEditorPageControlViewModel : DisposableViewModelBase, IPresenterItemEditorPageControlViewModel
    {
        #region Data members

        /// <summary>
        /// Set to null on dispose. The read-through properties and GetPresenterItemForIndex
        /// dereference it, so they must not be used after disposal.
        /// </summary>
        private IPresenterItemNavigatorViewModel m_presenterItemNavigatorViewModel;
        private PresenterItemEditorViewModel m_currentPresenterItemEditorViewModel;
        private PresenterItemEditorViewModel m_nextPresenterItemEditorViewModel;

        #endregion

        #region Constructors

        public PresenterItemEditorPageControlViewModel(IPresenterItemNavigatorViewModel presenterItemNavigatorViewModel, IAutoCompletionSettings autoCompletionSettings)
        {
            m_presenterItemNavigatorViewModel = presenterItemNavigatorViewModel;
            // Both editors get the same settings object, so a name remembered by one appears in
            // the other's Names.
            m_currentPresenterItemEditorViewModel = new PresenterItemEditorViewModel(autoCompletionSettings);
            m_nextPresenterItemEditorViewModel = new PresenterItemEditorViewModel(autoCompletionSettings);

            m_presenterItemNavigatorViewModel.PropertyChanged += PresenterItemNavigatorViewModel_PropertyChanged;
            // Run once here so that the editors already show a selection that existed before the
            // handler was attached.
            UpdatePages();
        }

        protected override void DisposeDerived()
        {
            if (m_presenterItemNavigatorViewModel != null)
            {
                m_presenterItemNavigatorViewModel.PropertyChanged -= PresenterItemNavigatorViewModel_PropertyChanged;
                m_presenterItemNavigatorViewModel = null;
            }
            // Clearing the items also resets each editor's edited name and description to null,
            // dropping any unsaved edits.
            m_currentPresenterItemEditorViewModel.PresenterItem = null;
            m_nextPresenterItemEditorViewModel.PresenterItem = null;

            base.DisposeDerived();
        }

        #endregion

        #region Events

        public event PageChangedEventHandler PageChanged;

        #endregion

        #region Properties

        public IPresenterItemEditorViewModel CurrentPresenterItemEditorViewModel
        {
            get { return m_currentPresenterItemEditorViewModel; }
        }

        public IPresenterItemEditorViewModel NextPresenterItemEditorViewModel
        {
            get { return m_nextPresenterItemEditorViewModel; }
        }

        public int PageCount
        {
            get { return m_presenterItemNavigatorViewModel.FilteredPresenterItemList.Count; }
        }

        public bool IsMultiSection
        {
            get { return m_presenterItemNavigatorViewModel.IsMultiSection; }
        }

        public IPresenterItem SelectedPresenterItem
        {
            get { return m_presenterItemNavigatorViewModel.SelectedPresenterItem; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Null outside the pages.
        /// </summary>
        public IPresenterItem GetPresenterItemForIndex(int index)
        {
            List<IPresenterItem> presenterItemList = m_presenterItemNavigatorViewModel.FilteredPresenterItemList;
            // An empty list returns null for every index, including 0.
            if (index < 0 || index >= presenterItemList.Count)
            {
                return null;
            }
            return presenterItemList[index];
        }

        #endregion

        #region Private methods

        /// <summary>
        /// An editor keeps its item, and so its edits, while the item stays on its page.
        /// </summary>
        private void UpdatePages()
        {
            IPresenterItem selectedPresenterItem = m_presenterItemNavigatorViewModel.SelectedPresenterItem;
            // Reassigning the same item would reload Name and Description and throw away the
            // user's typing in progress.
            if (m_currentPresenterItemEditorViewModel.PresenterItem != selectedPresenterItem)
            {
                m_currentPresenterItemEditorViewModel.PresenterItem = selectedPresenterItem;
            }

            int index = m_presenterItemNavigatorViewModel.SelectedPresenterItemIndex;
            // A negative index means nothing is selected, so there is no next page. For the last
            // item, index + 1 is past the end and also gives null: selected index 4 of a 5-item
            // list leaves the next editor empty.
            IPresenterItem nextPresenterItem = index < 0 ? null : GetPresenterItemForIndex(index + 1);
            if (m_nextPresenterItemEditorViewModel.PresenterItem != nextPresenterItem)
            {
                m_nextPresenterItemEditorViewModel.PresenterItem = nextPresenterItem;
            }
        }

        private void PresenterItemNavigatorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "SelectedPresenterItem"))
            {
                // Pages are updated before the events are raised, so PageChanged handlers already
                // find both editors on their new items.
                UpdatePages();
                RaisePropertyChanged("SelectedPresenterItem");
                if (PageChanged != null)
                {
                    // The index is passed even when it is negative, which UpdatePages treats as no
                    // selection.
                    PageChanged(this, new PageChangedEventArgs(m_presenterItemNavigatorViewModel.SelectedPresenterItemIndex));
                }
            }
            else if (BindableObject.IsProperty(sender, e, "FilteredPresenterItemList"))
            {
                // Refiltering can change which item follows the selection, so the next editor is
                // refreshed here without raising PageChanged.
                UpdatePages();
                RaisePropertyChanged("PageCount");
            }
            else if (BindableObject.IsProperty(sender, e, "IsMultiSection"))
            {
                RaisePropertyChanged("IsMultiSection");
            }
        }

        #endregion
    }
}
