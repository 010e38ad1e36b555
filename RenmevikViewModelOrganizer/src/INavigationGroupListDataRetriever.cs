using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Retrieves the navigation groups (the keyword groups of the next navigation level) and the
	/// item count of a navigation path. Results come back through the events, each with the
	/// QueryToken of its request.
	/// </summary>
	public interface INavigationGroupListDataRetriever
	{
		event NavigationGroupListRetrievedHandler NavigationGroupListRetrieved;
		event NavigationGroupTotalCountRetrievedHandler NavigationGroupTotalCountRetrieved;
		event DataAccessorErrorHandler NavigationGroupListDataRetrieverError;
		event NavigationRootTotalItemCountRetrievedHandler NavigationRootTotalItemCountRetrieved;
		event DataAccessorErrorHandler NavigationRootTotalItemCountRetrieverError;

		/// <summary>
		/// Retrieves the total number of groups and the groups from startIndex to endIndex of the
		/// level that follows the navigation context's path.
		/// </summary>
		void RetrieveNavigationGroupTotalCountAndList(ISessionManager sessionManager, LocationContext locationContext, NavigationContext navigationContext, bool documentIsTarget, long startIndex, long endIndex, QueryToken queryToken);

		/// <summary>
		/// Retrieves the number of items under the navigation path.
		/// </summary>
		void RetrieveNavigationRootTotalItemCount(ISessionManager sessionManager, LocationContext locationContext, NavigationPath navigationPath, bool documentIsTarget, QueryToken queryToken);
	}
}
