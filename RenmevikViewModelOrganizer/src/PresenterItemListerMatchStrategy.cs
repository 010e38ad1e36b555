/*
 * Fetches matches page by page into the shared item list and manages selection over it. A
 * retrieval stores a new token, marks the lister busy and asks the match retriever for the total
 * count and the list in one call. The count and list events arrive separately, and each is applied
 * only while its token is still the current one. Each accepted list is merged into the items
 * already held rather than replacing them, and Reset clears them. Selection lives on each item's
 * view model in Extension; items without one are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Presenter;


namespace Renmevik.ViewModel.Organizer
{
    public class PresenterItemListerMatchStrategy : PresenterItemListerStrategyBase
    {
        /// <summary>
        /// Protected so subclasses share it; the second constructor takes a supplied retriever
        /// instead of one from the context factory.
        /// </summary>
        protected IPresenterItemMatchListDataRetriever m_presenterItemMatchListDataRetriever;

        public PresenterItemListerMatchStrategy(PresenterItemListerViewModelBase itemLister, IPresenterContext presenterContext) : base(itemLister, presenterContext)
        {
            m_presenterItemMatchListDataRetriever = presenterContext.PresenterItemRetrieverFactory.CreatePresenterItemMatchListDataRetriever();

            m_presenterItemMatchListDataRetriever.PresenterItemMatchListDataRetrieverError += new DataAccessorErrorHandler(PresenterItemMatchListDataRetriever_PresenterItemMatchListDataRetrieverError);
            m_presenterItemMatchListDataRetriever.PresenterItemMatchTotalCountRetrieved += new PresenterItemMatchTotalCountRetrievedHandler(PresenterItemMatchListDataRetriever_PresenterItemMatchTotalCountRetrieved);
            m_presenterItemMatchListDataRetriever.PresenterItemMatchListRetrieved += new PresenterItemMatchListRetrievedHandler(PresenterItemMatchListDataRetriever_PresenterItemMatchListRetrieved);
        }

        /// <summary>
        /// Uses the given retriever instead of creating one, with the same three event
        /// subscriptions.
        /// </summary>
        public PresenterItemListerMatchStrategy(PresenterItemListerViewModelBase itemLister, IPresenterContext presenterContext, IPresenterItemMatchListDataRetriever presenterItemMatchListDataRetriever)
            : base(itemLister, presenterContext)
        {
            m_presenterItemMatchListDataRetriever = presenterItemMatchListDataRetriever;

            m_presenterItemMatchListDataRetriever.PresenterItemMatchListDataRetrieverError += new DataAccessorErrorHandler(PresenterItemMatchListDataRetriever_PresenterItemMatchListDataRetrieverError);
            m_presenterItemMatchListDataRetriever.PresenterItemMatchTotalCountRetrieved += new PresenterItemMatchTotalCountRetrievedHandler(PresenterItemMatchListDataRetriever_PresenterItemMatchTotalCountRetrieved);
            m_presenterItemMatchListDataRetriever.PresenterItemMatchListRetrieved += new PresenterItemMatchListRetrievedHandler(PresenterItemMatchListDataRetriever_PresenterItemMatchListRetrieved);
        }

        public override void Reset()
        {
            // Emptiness is read before Clear, so the change notification fires only when items
            // were actually removed.
            bool presenterItemListChanged = m_presenterItemList.Count() != 0;

            m_presenterItemList.Clear();
            
            if (presenterItemListChanged)
            {
                RaisePresenterItemListChanged();
            }
        }

        public override void SelectAll()
        {
            m_presenterItemList.ForEach(pi =>
            {
                if (pi.Extension != null)
                {
                    ((IPresenterItemViewModel)pi.Extension).IsSelected = true;
                }
            });
        }

        public override bool CanSelectAll()
        {
            // Select all stays enabled until every item has a selected view model; an item with no
            // Extension counts as unselected, and an empty list disables it because All is true
            // for no items.
            return !m_presenterItemList.All(pi => pi.Extension != null && ((IPresenterItemViewModel)pi.Extension).IsSelected);
        }

        public override void DeselectAll()
        {
            m_presenterItemList.ForEach(pi =>
            {
                if (pi.Extension != null)
                {
                    ((IPresenterItemViewModel)pi.Extension).IsSelected = false;
                }
            });
        }

        public override bool CanDeselectAll()
        {
            // Enabled when at least one item with a view model is selected; false for an empty
            // list.
            return m_presenterItemList.Any(pi => pi.Extension != null && ((IPresenterItemViewModel)pi.Extension).IsSelected);
        }

        public override void ClearDataRetrieverCache()
        {
            // Only a retriever that also implements IDataRetrieverCache has a cache to clear; any
            // other is left alone.
            IDataRetrieverCache dataRetrieverCache = m_presenterItemMatchListDataRetriever as IDataRetrieverCache;

            if (dataRetrieverCache != null)
            {
                dataRetrieverCache.ClearCache();
            }
        }

        protected virtual bool CanRetrievePresenterItemList
        {
            get 
            { 
                // Outside the web context retrieval is always allowed; on the web it needs a
                // non-empty security token and a channel id above zero.
                return !m_presenterContext.IsWeb || 
                    (!string.IsNullOrEmpty(SessionManager.SecurityToken) && LocationManager.LocationContext.ChannelId > 0);
            }
        }

        protected override void RetrievePresenterItemList(SearchContext searchContext)
        {
            // When retrieval is not allowed, the method returns before marking the lister busy or
            // generating a token, so the previous token stays current.
            if (!CanRetrievePresenterItemList)
                return;

            m_itemLister.SetRetrievingData(true, FreezeContext.FROZEN_ITEM_LISTER);

            QueryToken queryToken = GenerateRetrieveToken();
            // StartIndex and EndIndex bound the page, and DocumentKind is passed as it stands,
            // null included.
            m_presenterItemMatchListDataRetriever.RetrievePresenterItemMatchTotalCountAndList(SessionManager, LocationManager, searchContext, StartIndex, EndIndex, queryToken, DocumentKind);
        }

        protected override void RaisePresenterItemListChanged()
        {
            RaisePropertyChanged(nameof(PresenterItemList));
        }

        public Document.KindEnum? DocumentKind { get; set; }

        protected virtual void PresenterItemMatchListDataRetriever_PresenterItemMatchListRetrieved(IEnumerable<IPresenterItemMatch> presenterItemMatchList, QueryToken queryToken)
        {
            // The busy flag is cleared before the token check, so a stale response still ends the
            // busy state.
            m_itemLister.SetRetrievingData(false, FreezeContext.FROZEN_ITEM_LISTER);

            if (!IsCurrentRetrieveToken(queryToken))
                return;

            IEnumerable<IPresenterItem> di = null;
            di = presenterItemMatchList.Cast<IPresenterItem>();
            // Union keeps the existing items first and appends only new items not equal to one
            // already held; the merged result replaces the field with a new List instance.
            m_presenterItemList = new List<IPresenterItem>(m_presenterItemList.Union(di));
            RaisePresenterItemListChanged();
        }

        private void PresenterItemMatchListDataRetriever_PresenterItemMatchTotalCountRetrieved(long presenterItemMatchTotalCount, QueryToken queryToken)
        {
            if (!IsCurrentRetrieveToken(queryToken))
                return;

            TotalItemCount = presenterItemMatchTotalCount;
        }

        private void PresenterItemMatchListDataRetriever_PresenterItemMatchListDataRetrieverError(Exception exception)
        {
            // Errors carry no token, so any retriever error clears the busy flag, raises the list
            // change and resets the total count to zero.
            m_itemLister.SetRetrievingData(false, FreezeContext.FROZEN_ITEM_LISTER);
            RaisePresenterItemListChanged();
            TotalItemCount = 0;

            if (exception != null)
            {
                m_itemLister.SystemUIHandler.ReportException(exception);
            }
        }
    }
}
