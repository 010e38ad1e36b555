using System;
using System.Collections.Generic;
using Renmevik.Model.Session;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Retrieves the channel and collection subscriptions of the signed-in user. The answer comes
	/// through one of the two events.
	/// </summary>
	public interface IUserSubscriptionsDataRetriever
	{
		event Action<IEnumerable<ChannelAndCollectionAccessInfo>> UserSubscriptionsRetrieved;
		event Action<Exception> UserSubscriptionsError;

		void RetrieveUserSubscriptions(ISessionManager sessionManager);
	}
}
