/*
 * Base for item-lister strategies: holds the item list, total count, page bounds and the current
 * retrieval token, and gives the lister strategy interface default behaviour. Refresh calls the
 * subclass's RetrievePresenterItemList, which calls GenerateRetrieveToken before starting a
 * request and then checks callbacks with IsCurrentRetrieveToken, so only the latest request's
 * results are applied. Expand, collapse and selection operations do nothing, and their Can methods
 * return false unless overridden.
 */
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;


namespace Renmevik.ViewModel.Organizer
{
    public abstract class PresenterItemListerStrategyBase : BindableObject, IPresenterItemListerStrategy
    {
        /// <summary>
        /// Starts empty; subclasses may replace the instance, so PresenterItemList returns
        /// whichever list is current.
        /// </summary>
        protected List<IPresenterItem> m_presenterItemList;
        protected long m_totalItemCount;

        protected PresenterItemListerViewModelBase m_itemLister;
        protected IPresenterContext m_presenterContext;

        /// <summary>
        /// Token of the latest retrieval; overwritten by each GenerateRetrieveToken call.
        /// </summary>
        protected QueryToken m_currentRetrieveToken;

        public PresenterItemListerStrategyBase(PresenterItemListerViewModelBase itemLister, IPresenterContext presenterContext)
        {
            // Both arguments are checked with Guard.ArgumentNull before anything else is set up.
            m_itemLister = Guard.ArgumentNull("itemLister", itemLister);
            m_presenterContext = Guard.ArgumentNull("presenterContext", presenterContext);

            m_presenterItemList = new List<IPresenterItem>();

            // Default bounds run from the first item to int.MaxValue, covering everything unless a
            // caller narrows them.
            StartIndex = 0L;
            EndIndex = int.MaxValue;

            // Taken from the context at construction; both are settable, so a later assignment
            // changes what subsequent retrievals use.
            SessionManager = m_presenterContext.SessionManager;
            LocationManager = m_presenterContext.LocationManager;
        }

        #region IPresenterItemListerStrategy Members

        public virtual IList<IPresenterItem> PresenterItemList
        {
            get
            {
                return m_presenterItemList;
            }
        }

        public virtual long TotalItemCount
        {
            get { return m_totalItemCount; }
            // Only subclasses set the count, and each set raises a change notification even when
            // the value is unchanged.
            protected set
            {
                m_totalItemCount = value;
                RaisePropertyChanged(nameof(TotalItemCount));
            }
        }

        public ISessionManager SessionManager { get; set; }

        public ILocationManager LocationManager { get; set; }

        public long StartIndex { get; set; }

        public long EndIndex { get; set; }

        public virtual void Refresh(SearchContext searchContext)
        {
            RetrievePresenterItemList(searchContext);
        }

        public virtual bool CanRefresh(SearchContext searchContext)
        {
            // Refresh is allowed for any search context by default.
            return true;
        }

        public virtual void Expand(DCPReference reference)
        {
        }

        public virtual bool CanExpand(DCPReference reference)
        {
            return false;
        }

        public virtual void ExpandAll()
        {
        }

        public virtual bool CanExpandAll()
        {
            return false;
        }

        public virtual void CollapseAll()
        {
        }

        public virtual bool CanCollapseAll()
        {
            return false;
        }

        public virtual void ToggleExpand(IPresenterItem item)
        {
        }

        public virtual bool CanToggleExpand(IPresenterItem item)
        {
            return false;
        }

        public virtual void Reset()
        {
        }

        public virtual void SelectAll()
        {
        }

        public virtual bool CanSelectAll()
        {
            return false;
        }

        public virtual void DeselectAll()
        {
        }

        public virtual bool CanDeselectAll()
        {
            return false;
        }        

        public virtual void ClearDataRetrieverCache()
        {
        }        

        public QueryToken CurrentRetrieveToken
        {
            get
            {
                return m_currentRetrieveToken;
            }
        }

        #endregion

        protected abstract void RetrievePresenterItemList(SearchContext searchContext);

        /// <summary>
        /// Storing the token before returning it makes every earlier request stale at once.
        /// </summary>
        protected QueryToken GenerateRetrieveToken()
        {
            m_currentRetrieveToken = QueryTokenGenerator.GenerateNewQueryToken();
            return m_currentRetrieveToken;
        }

        protected virtual bool IsCurrentRetrieveToken(QueryToken token)
        {
            return m_currentRetrieveToken == token;
        }

        /// <summary>
        /// Does nothing here; subclasses override it to raise the change notification for
        /// PresenterItemList.
        /// </summary>
        protected virtual void RaisePresenterItemListChanged()
        {
        }
    }
}
