using System;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Browsing;
using Renmevik.Model;
using Renmevik.Model.Data;
using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.PresenterViewModel;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    public class BrowsingViewModelBase : ViewModelBase, IBrowsingViewModelBase
    {
        #region Fields

        /// <summary>
        /// This field points to the presenter context (passed at initalization)
        /// </summary>
        protected IPresenterContext m_presenterContext;
        /// <summary>
        /// Both fields are guaranteed non-null by the constructor guards.
        /// </summary>
        protected IQueryManager m_queryManager;

        private IPresenterItemListerViewModel m_presenterItemListerViewModel;
        private bool m_isInEditingMode;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        protected BrowsingViewModelBase(IPresenterContext presenterContext, IQueryManager queryManager)
        {
            m_presenterContext = Guard.ArgumentNull("presenterContext", presenterContext);
            m_queryManager = Guard.ArgumentNull("queryManager", queryManager);
        }

        #endregion

        #region Public

        #region Properties

        public IPresenterItemListerViewModel PresenterItemListerViewModel
        {
            get { return m_presenterItemListerViewModel; }
            set
            {
                // Detach from the old lister before replacing it, so a lister that has been
                // swapped out can no longer raise completions through this view model.
                if (m_presenterItemListerViewModel != null)
                    m_presenterItemListerViewModel.GetNextPresenterItemCompleted -= PresenterItemListerViewModel_GetNextPresenterItemCompleted;
                m_presenterItemListerViewModel = value;
                // Setting null is allowed; the calls below then return null or false, and
                // asynchronous requests are dropped.
                if (m_presenterItemListerViewModel != null)
                    m_presenterItemListerViewModel.GetNextPresenterItemCompleted += PresenterItemListerViewModel_GetNextPresenterItemCompleted;
                RaisePropertyChanged("PresenterItemListerViewModel");
            }
        }

        public IQueryManager QueryManager
        {
            get { return m_queryManager; }
        }

        /// <summary>
        /// Get Or set the IPresenterItemCollection child of the current collection
        /// </summary>
        public IPresenterItemCollection PresenterItemCollection
        {
            get
            {
                // Read from the location manager on every access and never cached, so it follows
                // location changes made elsewhere.
                return m_presenterContext.LocationManager.GetCurrentCollection();
            }
            set
            {
                if (value != null)
                {
                    // The collection's pool is the location's channel (a local collection has no
                    // parent channel item: its pool is PIMatch.LocalPoolId).
                    m_presenterContext.LocationManager.Init(
                        new LocationContext(
                            value.ContentReference.PoolId,
                            value.Id));
                }
                else
                {
                    // Setting null resets the location to the ids 0 and 0.
                    m_presenterContext.LocationManager.Init(
                        new LocationContext(
                            0,
                            0));
                }

                RaisePropertyChanged("PresenterItemCollection");
            }
        }

        #endregion

        #region Interface

        /// <summary>
        /// return the next IPresenterItem of the designed IPresenterItem
        /// </summary>
        /// <exception cref="PresenterException">When the IPresenterItem represented by the DCPReference do not exist</exception>
        /// <param name="reference">the designed DCPReference for which we want the nexr presenteritem</param>
        /// <returns>the next presenteritem</returns>
        public IPresenterItem GetNextPresenterItem(DCPReference reference)
        {
            if (m_presenterItemListerViewModel != null)
            {
                // With a lister present, an unknown reference may throw PresenterException from
                // here; with no lister, null is returned instead.
                return m_presenterItemListerViewModel.GetNextPresenterItem(reference);
            }
            return null;
        }

        /// <summary>
        /// return the next IPresenterItem of the designed IPresenterItem asynchronously
        /// </summary>
        /// <param name="reference">the designed DCPReference for which we want the nexr presenteritem</param>
        public void GetNextPresenterItemAsync(DCPReference reference)
        {
            if (m_presenterItemListerViewModel != null)
            {
                // With no lister the request is dropped silently and GetNextPresenterItemCompleted
                // is never raised.
                m_presenterItemListerViewModel.GetNextPresenterItemAsync(reference);
            }
        }

        /// <summary>
        /// raised when a GetNextPresenterItemAsync is completed
        /// </summary>
        public event EventHandler<EventArgs<IPresenterItem>> GetNextPresenterItemCompleted;

        /// <summary>
        /// return true if the IPresenterItem is the last one in the list
        /// </summary>
        /// <exception cref="PresenterException">When the IPresenterItem represented by the DCPReference do not exist</exception>
        /// <param name="reference">The designed DCPReference</param>
        /// <returns>true if it is the last PresenterItemOfthe list</returns>
        public bool IsLastPresenterItem(DCPReference reference)
        {
            // False when there is no lister, so callers cannot tell that apart from a reference
            // that is not the last item.
            return (m_presenterItemListerViewModel == null) ? false : m_presenterItemListerViewModel.IsLastPresenterItem(reference);
        }

        /// <summary>
        /// return true if the IPresenterItem is the last one in the page
        /// </summary>
        /// <exception cref="PresenterException">When the IPresenterItem represented by the DCPReference do not exist</exception>
        /// <param name="reference">the designed DCPReference</param>
        /// <returns>true if it is the last PresenterItemOfthe page</returns>
        public bool IsLastPresenterItemOnPage(DCPReference reference)
        {
            return (m_presenterItemListerViewModel == null) ? false : m_presenterItemListerViewModel.IsLastPresenterItemOnPage(reference);
        }

        /// <summary>
        /// return true is the IPresenterItem is in the current list
        /// </summary>
        /// <param name="reference">the designed DCPReference</param>
        /// <returns>true if the Presenter item is in the current presenter item list</returns>
        public bool IsPresenterItemInList(DCPReference reference)
        {
            return (m_presenterItemListerViewModel == null) ? false : m_presenterItemListerViewModel.IsPresenterItemInList(reference);
        }

        public virtual bool CanRefresh
        {
            get
            {
                return (m_presenterItemListerViewModel == null) ? false : m_presenterItemListerViewModel.CanRefresh;
            }
        }

        public virtual void Refresh()
        {
            if (m_presenterItemListerViewModel != null)
            {
                m_presenterItemListerViewModel.Refresh();
            }
        }

        /// <summary>
        /// Not virtual, and not forwarded to the lister's own editing state.
        /// </summary>
        public bool IsInEditingMode
        {
            get => m_isInEditingMode;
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

        #endregion Interface

        #endregion Public

        #region Private

        /// <summary>
        /// Re-raises the lister's event with this view model as sender, so subscribers never see
        /// the lister itself.
        /// </summary>
        private void PresenterItemListerViewModel_GetNextPresenterItemCompleted(object sender, EventArgs<IPresenterItem> e)
        {
            if (GetNextPresenterItemCompleted != null)
                GetNextPresenterItemCompleted(this, e);
        }

        #endregion Private

    }

}
