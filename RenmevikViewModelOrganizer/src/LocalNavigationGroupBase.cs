/*
 * Keeps its own list of presenter items and derives the group's count, thumbnail and layout flags
 * from that list and two settable values. Items enter only through AddPresenterItem and leave only
 * through RemovePresenterItem, and each real change raises notices for every property read from
 * the list so bound views read them again. The thumbnail follows a chosen content reference when
 * an item matches it, else the first item. Fixed answers make every instance a non-root document
 * group with an empty topic, while subclasses supply the name and the ordering used by CompareTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// A navigation group built on the device from the presenter items it is given (for example
    /// the items of one date span). Subclasses give the group its name and its sort order.
    /// </summary>
    public abstract class LocalNavigationGroupBase : ViewModelBase, INavigationGroupViewModelEx
    {
        /// <summary>
        /// Starts as Default; read directly by NavigationGroupLayout and through a flag test by
        /// ShowNameRightThumbnail.
        /// </summary>
        private NavigationGroupLayoutEnum m_navigationGroupLayoutEnum;
        private bool m_isNavGroupSelected;
        /// <summary>
        /// Only names which item to show; it may match no item in the list, and then Thumbnail
        /// falls back to the first item.
        /// </summary>
        private DCPReference m_presenterItemForThumbnail;
        /// <summary>
        /// Owned by the group and never null after construction; PresenterItemList hands out this
        /// same list, so readers see later adds and removes.
        /// </summary>
        private List<IPresenterItem> m_presenterItemList;

        protected LocalNavigationGroupBase()
        {
            m_navigationGroupLayoutEnum = NavigationGroupLayoutEnum.Default;
            // Created here so VideoCount and Thumbnail never have to check for null.
            m_presenterItemList = new List<IPresenterItem>();
        }

        #region INavigationGroupViewModel

        public ICommand NavigationForwardCommand
        {
            get { return OrganizerCommands.NavigateForwardCommand; }
        }

        public abstract string GroupName { get; }

        /// <summary>
        /// A local group stands for no keyword of a navigation tree: its topic is empty.
        /// </summary>
        public Keyword GroupTopic
        {
            // A new empty Keyword is built on every read.
            get { return new Keyword(); }
        }

        public NavigationGroupContentType ContentType
        {
            get { return NavigationGroupContentType.Document; }
        }

        public int VideoCount
        {
            // Counts every item in the group, so an empty group reports 0.
            get { return m_presenterItemList.Count; }
        }

        /// <summary>
        /// The thumbnail of the item chosen by PresenterItemForThumbnail, else of the first item.
        /// </summary>
        public string Thumbnail
        {
            get
            {
                IPresenterItem presenterItem = null;
                if (m_presenterItemForThumbnail != null)
                {
                    // The first item whose ContentReference equals the chosen reference wins.
                    presenterItem = m_presenterItemList.FirstOrDefault(item => m_presenterItemForThumbnail.Equals(item.ContentReference));
                }
                if (presenterItem == null)
                {
                    presenterItem = m_presenterItemList.FirstOrDefault();
                }
                // An empty group gives null, which makes HasThumbnail false.
                return presenterItem == null ? null : presenterItem.Thumbnail;
            }
        }

        public bool HasThumbnail
        {
            // Runs the whole Thumbnail lookup again on each read.
            get { return !string.IsNullOrEmpty(Thumbnail); }
        }

        public NavigationGroupLayoutEnum NavigationGroupLayout
        {
            get { return m_navigationGroupLayoutEnum; }
            set
            {
                m_navigationGroupLayoutEnum = value;
                RaisePropertyChanged("NavigationGroupLayout");
                // ShowNameRightThumbnail is computed from the same field, so it is announced along
                // with the layout.
                RaisePropertyChanged("ShowNameRightThumbnail");
            }
        }

        public bool ShowNameRightThumbnail
        {
            // A flag test: true when all bits of ShowTopicRightThumbnail are set, whatever other
            // bits the layout also has.
            get { return (m_navigationGroupLayoutEnum & NavigationGroupLayoutEnum.ShowTopicRightThumbnail) == NavigationGroupLayoutEnum.ShowTopicRightThumbnail; }
        }

        public bool IsGroupRoot
        {
            get { return false; }
        }

        public abstract int CompareTo(object obj);

        #endregion

        #region INavigationGroupViewModelEx

        public bool IsNavGroupSelected
        {
            get { return m_isNavGroupSelected; }
            set
            {
                // Notices are raised even when the value does not change.
                m_isNavGroupSelected = value;
                RaisePropertyChanged("IsNavGroupSelected");
            }
        }

        public DCPReference PresenterItemForThumbnail
        {
            get { return m_presenterItemForThumbnail; }
            set
            {
                m_presenterItemForThumbnail = value;
                RaisePropertyChanged("PresenterItemForThumbnail");
                // Thumbnail and HasThumbnail are both derived from this reference, so both are
                // announced.
                RaisePropertyChanged("Thumbnail");
                RaisePropertyChanged("HasThumbnail");
            }
        }

        public IEnumerable<IPresenterItem> PresenterItemList
        {
            get { return m_presenterItemList; }
        }

        /// <summary>
        /// An item already in the group is not added twice.
        /// </summary>
        public void AddPresenterItem(IPresenterItem presenterItem)
        {
            // Null is ignored, and Contains uses the items' Equals to spot an item already
            // present.
            if (presenterItem == null || m_presenterItemList.Contains(presenterItem))
            {
                return;
            }
            m_presenterItemList.Add(presenterItem);
            RaiseItemsChanged();
        }

        public void RemovePresenterItem(IPresenterItem presenterItem)
        {
            // Remove returns false for an item not in the group, so no notices are raised then.
            if (m_presenterItemList.Remove(presenterItem))
            {
                RaiseItemsChanged();
            }
        }

        #endregion

        /// <summary>
        /// Gathers the notices for everything derived from the list; Thumbnail can change because
        /// the first or the chosen item may have come or gone.
        /// </summary>
        private void RaiseItemsChanged()
        {
            RaisePropertyChanged("PresenterItemList");
            RaisePropertyChanged("VideoCount");
            RaisePropertyChanged("Thumbnail");
            RaisePropertyChanged("HasThumbnail");
        }
    }
}
