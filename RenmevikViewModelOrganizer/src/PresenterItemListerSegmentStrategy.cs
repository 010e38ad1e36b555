/*
 * Performs the same paged retrieval as the match strategy, but for segments, through a segment
 * retriever created with the argument true. Each retrieval generates a token and marks the lister
 * busy. Count and list results are applied only while their token is current, and each accepted
 * list is merged with the items already held. Selection keeps the base defaults, so it is disabled
 * here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;


namespace Renmevik.ViewModel.Organizer
{
    internal class PresenterItemListerSegmentStrategy : PresenterItemListerStrategyBase
    {
        private IPresenterItemSegmentListDataRetriever m_presenterItemSegmentListDataRetriever;

        public PresenterItemListerSegmentStrategy(PresenterItemListerViewModelBase itemLister, IPresenterContext presenterContext) : base(itemLister, presenterContext)
        {
            m_presenterItemSegmentListDataRetriever = presenterContext.PresenterItemRetrieverFactory.CreatePresenterItemSegmentListDataRetriever(true);

            m_presenterItemSegmentListDataRetriever.PresenterItemSegmentListDataRetrieverError += new DataAccessorErrorHandler(PresenterItemSegmentListDataRetriever_PresenterItemSegmentListDataRetrieverError);
            m_presenterItemSegmentListDataRetriever.PresenterItemSegmentTotalCountRetrieved += new PresenterItemSegmentTotalCountRetrievedHandler(PresenterItemSegmentListDataRetriever_PresenterItemSegmentTotalCountRetrieved);
            m_presenterItemSegmentListDataRetriever.PresenterItemSegmentListRetrieved += new PresenterItemSegmentListRetrievedHandler(PresenterItemSegmentListDataRetriever_PresenterItemSegmentListRetrieved);
        }

        public override void Reset()
        {
            // Emptiness is read before Clear so the change notification fires only when items were
            // removed.
            bool presenterItemListChanged = m_presenterItemList.Count() != 0;

            m_presenterItemList.Clear();

            if (presenterItemListChanged)
            {
                RaisePresenterItemListChanged();
            }
        }

        public override void ClearDataRetrieverCache()
        {
            IDataRetrieverCache dataRetrieverCache = m_presenterItemSegmentListDataRetriever as IDataRetrieverCache;

            if (dataRetrieverCache != null)
            {
                dataRetrieverCache.ClearCache();
            }
        }

        protected override void RetrievePresenterItemList(SearchContext searchContext)
        {
            // Unlike the match strategy, no precondition is checked before the lister is marked
            // busy and the request is sent.
            m_itemLister.SetRetrievingData(true, FreezeContext.FROZEN_ITEM_LISTER);

            QueryToken queryToken = GenerateRetrieveToken();
            m_presenterItemSegmentListDataRetriever.RetrievePresenterItemSegmentTotalCountAndList(SessionManager, LocationManager, searchContext, StartIndex, EndIndex, queryToken);
        }

        protected override void RaisePresenterItemListChanged()
        {
            RaisePropertyChanged(nameof(PresenterItemList));
        }

        private void PresenterItemSegmentListDataRetriever_PresenterItemSegmentListRetrieved(IEnumerable<IPresenterItemSegment> presenterItemSegmentList, QueryToken queryToken)
        {
            // Busy state is cleared before the token check so a stale response still ends it.
            m_itemLister.SetRetrievingData(false, FreezeContext.FROZEN_ITEM_LISTER);

            if (!IsCurrentRetrieveToken(queryToken))
                return;

            IEnumerable<IPresenterItem> di = null;
            di = presenterItemSegmentList.Cast<IPresenterItem>();
            // Union keeps existing items first and appends only new ones not already held,
            // replacing the field with a new list.
            m_presenterItemList = new List<IPresenterItem>(m_presenterItemList.Union(di));
            RaisePresenterItemListChanged();
        }

        private void PresenterItemSegmentListDataRetriever_PresenterItemSegmentTotalCountRetrieved(long presenterItemSegmentTotalCount, QueryToken queryToken)
        {
            if (!IsCurrentRetrieveToken(queryToken))
                return;

            // Set through the property, which raises the TotalItemCount change notification.
            TotalItemCount = presenterItemSegmentTotalCount;
        }

        private void PresenterItemSegmentListDataRetriever_PresenterItemSegmentListDataRetrieverError(Exception exception)
        {
            // Clears the busy flag and reports the exception; the list and total count are left
            // unchanged.
            m_itemLister.SetRetrievingData(false, FreezeContext.FROZEN_ITEM_LISTER);

            if (exception != null)
            {
                m_itemLister.SystemUIHandler.ReportException(exception);
            }
        }
    }
}
