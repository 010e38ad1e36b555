/*
 * Fetches, through a single lazily created web service client, a navigation level's group count
 * and group list, or the item count at a navigation path. The calls only start the requests.
 * Results arrive later through the client's completion events and are raised again as this class's
 * events. Each request passes its QueryToken to the client, and listeners get it back in the
 * result events to match replies to queries. The error events carry no token.
 */
using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Implementation of <see cref="INavigationGroupListDataRetriever"/> using <see cref="WebServiceClient"/>:
	/// the groups of a navigation level and the item count of a navigation path, in the channel
	/// (and collection) of the location context.
	/// </summary>
	public class NavigationGroupListDataRetriever : INavigationGroupListDataRetriever
	{
		#region Private Fields

		/// <summary>
		///		The wrapped web service instance
		/// </summary>
		private WebServiceClient m_webService = null;

		#endregion

		#region INavigationGroupListDataRetriever Members

		public event NavigationGroupListRetrievedHandler NavigationGroupListRetrieved;
		public event NavigationGroupTotalCountRetrievedHandler NavigationGroupTotalCountRetrieved;
		public event DataAccessorErrorHandler NavigationGroupListDataRetrieverError;
		public event NavigationRootTotalItemCountRetrievedHandler NavigationRootTotalItemCountRetrieved;
		public event DataAccessorErrorHandler NavigationRootTotalItemCountRetrieverError;

		/// <summary>
		///		Return (or create one if needed) the inner <see cref="WebServiceClient"/> instance
		/// </summary>
		private WebServiceClient GetInnerWebServiceInstance()
		{
			// The client is created and its handlers are subscribed only once, so every later
			// request reuses the same subscriptions.
			if (m_webService == null)
			{
				m_webService = WebServiceClient.Create();
				m_webService.GetNavigationGroupCountCompleted += OnGetNavigationGroupCountCompleted;
				m_webService.GetNavigationGroupListCompleted += OnGetNavigationGroupListCompleted;
				m_webService.GetNavigationItemCountCompleted += OnGetNavigationItemCountCompleted;
			}
			return m_webService;
		}

		public void RetrieveNavigationGroupTotalCountAndList(ISessionManager sessionManager, LocationContext locationContext, NavigationContext navigationContext, bool documentIsTarget, long startIndex, long endIndex, QueryToken queryToken)
		{
			// Throws before any request is sent.
			if (locationContext == null || navigationContext == null)
			{
				throw new ArgumentNullException("Cannot RetrieveNavigationGroupTotalCountAndList with null locationContext or navigationContext in NavigationGroupListDataRetriever");
			}
			// Count and list go out as two independent requests, and their replies may arrive in
			// either order. Both report failures through the same error event.
			GetInnerWebServiceInstance().GetNavigationGroupCountAsync(locationContext.ChannelId, locationContext.CollectionId, navigationContext, documentIsTarget, sessionManager.SecurityToken, queryToken);
			// startIndex and endIndex select the slice of groups to return.
			GetInnerWebServiceInstance().GetNavigationGroupListAsync(locationContext.ChannelId, locationContext.CollectionId, navigationContext, documentIsTarget, startIndex, endIndex, sessionManager.SecurityToken, queryToken);
		}

		public void RetrieveNavigationRootTotalItemCount(ISessionManager sessionManager, LocationContext locationContext, NavigationPath navigationPath, bool documentIsTarget, QueryToken queryToken)
		{
			if (locationContext == null || navigationPath == null)
			{
				throw new ArgumentNullException("Cannot RetrieveNavigationRootTotalItemCount with null locationContext or navigationPath in NavigationGroupListDataRetriever");
			}
			// The item count has its own pair of result and error events, separate from the group
			// events.
			GetInnerWebServiceInstance().GetNavigationItemCountAsync(locationContext.ChannelId, locationContext.CollectionId, navigationPath, documentIsTarget, sessionManager.SecurityToken, queryToken);
		}

		#endregion

		private void OnGetNavigationGroupCountCompleted(object sender, AsyncCompletedEventArgs<long> e)
		{
			Exception ex = ErrorHelper.GetWCFClientResultException(e);
			if (ex != null)
			{
				// The error gives only the message and the inner exception, so listeners cannot
				// tell from it which query failed.
				NavigationGroupListDataRetrieverError?.Invoke(new DataRetrieverException("Cannot get navigation group count", ex));
				return;
			}
			// UserState is taken back as the QueryToken, and it is null if it holds anything else.
			NavigationGroupTotalCountRetrieved?.Invoke(e.Result, e.UserState as QueryToken);
		}

		private void OnGetNavigationGroupListCompleted(object sender, AsyncCompletedEventArgs<NavigationGroup[]> e)
		{
			Exception ex = ErrorHelper.GetWCFClientResultException(e);
			if (ex != null)
			{
				NavigationGroupListDataRetrieverError?.Invoke(new DataRetrieverException("Cannot get navigation group list", ex));
				return;
			}
			// A null result is replaced with an empty array, so listeners always receive an array.
			NavigationGroupListRetrieved?.Invoke(e.Result ?? new NavigationGroup[0], e.UserState as QueryToken);
		}

		private void OnGetNavigationItemCountCompleted(object sender, AsyncCompletedEventArgs<long> e)
		{
			Exception ex = ErrorHelper.GetWCFClientResultException(e);
			if (ex != null)
			{
				NavigationRootTotalItemCountRetrieverError?.Invoke(new DataRetrieverException("Cannot get navigation item count", ex));
				return;
			}
			// Raises the root item count together with the token of the query that asked for it.
			NavigationRootTotalItemCountRetrieved?.Invoke(e.Result, e.UserState as QueryToken);
		}
	}
}
