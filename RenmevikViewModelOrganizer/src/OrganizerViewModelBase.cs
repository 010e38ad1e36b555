/*
 * Holds what every organizer exposes: browsing and search view models, presenter context and query
 * manager, which a subclass's Init must fill, since the base Init throws NotSupportedException.
 * Refresh and CanRefresh defer to the browsing view model, and without one there is nothing to
 * refresh. Editing mode and activity are plain flags here.
 */
using System;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// Base class (not abstract) For Organizer Viewmodel
    /// </summary>
    public class OrganizerViewModelBase : ViewModelBase, IOrganizerViewModelBase
    {
        #region Fields

        /// <summary>
        /// These are set by a subclass, not here; Refresh and CanRefresh handle a null browsing
        /// view model.
        /// </summary>
        protected IBrowsingViewModelBase m_browsingViewModel;
        protected ISearchViewModel m_searchViewModel;
        protected IPresenterContext m_presenterContext;
        protected IQueryManager m_queryManager;

        private bool m_isInEditingMode;
        private bool m_isActive;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        protected OrganizerViewModelBase() { }

        #endregion

        #region Published
        /// <summary>
        /// This changes only through Activate, which raises no change notification.
        /// </summary>
        public bool IsActive { get { return m_isActive; } }

        public virtual void Refresh()
        {
            if (m_browsingViewModel != null)
            {
                m_browsingViewModel.Refresh();
            }
        }

        public virtual bool CanRefresh { get { return (m_browsingViewModel != null && m_browsingViewModel.CanRefresh); } }

        public virtual bool IsInEditingMode
        {
            get => m_isInEditingMode;
            // The notification is raised even when the value does not change.
            set
            {
                m_isInEditingMode = value;
                RaisePropertyChanged("IsInEditingMode");
            }
        }

        public virtual void EnterEditingMode()
        {
            IsInEditingMode = true;
        }

        public virtual void LeaveEditingMode()
        {
            IsInEditingMode = false;
        }

        public virtual IBrowsingViewModelBase BrowsingViewModel
        {
            get
            {
                return m_browsingViewModel;
            }
        }
        
        public virtual ISearchViewModel SearchViewModel
        {
            get
            {
                return m_searchViewModel;
            }
        }

        public virtual IPresenterContext PresenterContext
        {
            get
            {
                return m_presenterContext;
            }
        }

        public virtual IQueryManager QueryManager
        {
            get
            {
                return m_queryManager;
            }
        }

        /// <summary>
        /// Inits the specified organizer init params.
        /// </summary>
        public virtual void Init(OrganizerInitParams organizerInitParams)
        {
            // Calling Init on a type that does not override it fails.
            throw new NotSupportedException();
        }
        #endregion Public

        #region Non-Public

        #region Dispose
        public void Dispose()
        {
            // Dispose(true) goes through the override chain; the base Dispose(bool) does nothing.
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion Dispose

        public void Activate(bool isActive)
        {
            m_isActive = isActive;
        }
        #endregion

    }
}
