using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Names the content an edition of the web service applies to: the signed-in user's token
	/// with the ids of the match, or of the channel, or of the current location.
	/// </summary>
	public class EditionContextFactory : Presenter.IEditionContextFactory
	{
		private readonly ISessionManager m_sessionManager;
		private readonly Presenter.ILocationManager m_locationManager;

		public EditionContextFactory(ISessionManager sessionManager, Presenter.ILocationManager locationManager)
		{
			m_sessionManager = sessionManager;
			m_locationManager = locationManager;
		}

		public EditionContext CreateSessionEditionContext()
		{
			EditionContext editionContext = new EditionContext() { SecurityToken = m_sessionManager.SecurityToken };
			if (m_locationManager != null && m_locationManager.LocationContext != null)
			{
				editionContext.ChannelId = m_locationManager.LocationContext.ChannelId;
				editionContext.CollectionId = m_locationManager.LocationContext.CollectionId;
			}
			return editionContext;
		}

		public EditionContext CreateMatchEditionContext(IPresenterItemMatch match)
		{
			return new EditionContext()
			{
				SecurityToken = m_sessionManager.SecurityToken,
				ChannelId = match.ContentReference.PoolId,
				CollectionId = match.ContentReference.CollectionId,
				MatchId = match.ContentReference.MatchId,
			};
		}

		public EditionContext CreateChannelEditionContext(IPresenterItemChannel channel)
		{
			return new EditionContext()
			{
				SecurityToken = m_sessionManager.SecurityToken,
				ChannelId = channel.ContentReference.PoolId,
			};
		}
	}
}
