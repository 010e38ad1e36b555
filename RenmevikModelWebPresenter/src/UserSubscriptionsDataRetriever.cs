using System;
using System.Collections.Generic;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Retrieves the signed-in user's channel and collection subscriptions from the server; each
	/// request answers through one of the two events.
	/// </summary>
	public class UserSubscriptionsDataRetriever : IUserSubscriptionsDataRetriever
	{
		private WebServiceClient m_webService;

		public event Action<IEnumerable<ChannelAndCollectionAccessInfo>> UserSubscriptionsRetrieved;
		public event Action<Exception> UserSubscriptionsError;

		public void RetrieveUserSubscriptions(ISessionManager sessionManager)
		{
			if (m_webService == null)
			{
				// One client and one handler for every request, so each answer is raised once.
				m_webService = WebServiceClient.Create();
				m_webService.GetUserSubscriptionListCompleted += OnGetUserSubscriptionListCompleted;
			}
			m_webService.GetUserSubscriptionListAsync(sessionManager.SecurityToken);
		}

		private void OnGetUserSubscriptionListCompleted(object sender, AsyncCompletedEventArgs<ChannelAndCollectionAccessInfo[]> e)
		{
			Exception error = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (error != null)
			{
				UserSubscriptionsError?.Invoke(error);
				return;
			}
			UserSubscriptionsRetrieved?.Invoke(e.Result);
		}
	}
}
