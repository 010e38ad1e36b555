/*
 * Loads basic data for a batch of matches with one asynchronous web-service call and writes it
 * back into the caller's PIMatch objects. The constructor indexes the matches by Id, and
 * RetrieveMatchList sends the ids with the session security token. The completion handler applies
 * the results, then raises either MatchListLoaded with the updated matches and the caller's user
 * state, or MatchListLoadError with the exception. An instance serves a single request.
 */
using System;
using System.Collections.Generic;

using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

using Renmevik.Model.WebSession;
using Renmevik.Library.Base;

using Renmevik.Model.Session;

using Renmevik.Common;

namespace Renmevik.Model.WebPresenter
{
	public class MatchListRetriever
	{
		private IPresenterContext						m_presenterContext;
		private List<PIMatch>							m_piMatchs;
		private object									m_userState;

		private long[]									m_matchIds;
		/// <summary>
		/// Matches still waiting for data, keyed by Id. Entries are removed as results are applied,
		/// so a second result for the same Id is ignored.
		/// </summary>
		private Dictionary<long, PIMatch>				m_matchMap = new Dictionary<long, PIMatch>();
		/// <summary>
		/// Only matches the service actually returned end up here, in the order of the reply;
		/// requested matches missing from the reply are left out of the loaded event.
		/// </summary>
		private List<PIMatch>							m_retrievedMatchs = new List<PIMatch>();

		private bool									m_matchListRetrieving;

		public event MatchListLoadedHandler MatchListLoaded;
		public event MatchListLoadErrorHandler MatchListLoadError;

		/// <summary>
		/// With duplicate Ids the id array keeps every occurrence but the map keeps only the last
		/// PIMatch. For ids 5, 7, 5 the service gets three ids, and only the third item can receive
		/// data for id 5.
		/// </summary>
		public MatchListRetriever(IPresenterContext presenterContext, List<PIMatch> piMatchs, object userState)
		{
			m_presenterContext = presenterContext;
			m_piMatchs = piMatchs;
			m_userState = userState;
			m_matchIds = new long[m_piMatchs.Count];
			for (int ii = 0; ii < piMatchs.Count; ii++)
			{
				PIMatch piMatch = piMatchs[ii];
				m_matchIds[ii] = m_piMatchs[ii].Id;
				m_matchMap[piMatch.Id] = piMatch;
			}
		}

		/// <summary>
		/// Throws if called again on the same instance; the flag is set before the request goes
		/// out.
		/// </summary>
		public void RetrieveMatchList()
		{
			if (m_matchListRetrieving == true)
			{
				throw (new Exception("RetrieveMatchList: called more than once"));
			}
			m_matchListRetrieving = true;

			WebServiceClient service = WebServiceClient.Create();
			service.GetMatchInfoListFromIdCompleted += new EventHandler<AsyncCompletedEventArgs<MatchBasic[]>>(Service_GetMatchInfoListFromIdCompleted);
			service.GetMatchInfoListFromIdAsync(m_matchIds, m_presenterContext.SessionManager.SecurityToken);
		}

		/// <summary>
		/// Service failures, a null result and any exception thrown while applying results all end
		/// in MatchListLoadError. That event receives only the exception, with both other arguments
		/// null, and not the user state.
		/// </summary>
		private void Service_GetMatchInfoListFromIdCompleted(object sender, AsyncCompletedEventArgs<MatchBasic[]> e)
		{
			Exception exception = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (exception == null)
			{
				if (e.Result == null)
				{
					exception = new DataRetrieverException("GlobalCacheManager.Service_GetMatchInfoListFromIdCompleted() matchList is null");
				}
				else
				{
					try
					{
						DoMatchBasicListRetrieved(e.Result);
					}
					catch (Exception err)
					{
						exception = err;
					}
				}
			}

			if (exception == null)
			{
				List<IPresenterItemMatch> notifPiMatchs = new List<IPresenterItemMatch>(m_retrievedMatchs);

				if (MatchListLoaded != null)
				{
					MatchListLoaded(notifPiMatchs, m_userState);
				}
			}
			else
			{
				if (MatchListLoadError != null)
				{
					MatchListLoadError(null, null, exception);
				}
			}

		}

		private void DoMatchBasicListRetrieved(MatchBasic[] matchBasics)
		{
			for (int ii = 0; ii < matchBasics.Length; ii++)
			{
				MatchBasic matchBasic = matchBasics[ii];
				PIMatch piMatch;
				if (m_matchMap.TryGetValue(matchBasic.Id, out piMatch))
				{
					// The collection id already held by the match wins over the one in the reply,
					// so Invalidate never changes which collection the match belongs to.
					if (matchBasic.CollectionId != piMatch.ContentReference.CollectionId)
					{
						matchBasic.CollectionId = piMatch.ContentReference.CollectionId;
					}
					m_matchMap.Remove(matchBasic.Id);
					piMatch.Invalidate(matchBasic);
					m_retrievedMatchs.Add(piMatch);
				}
			}
		}
	}
}
