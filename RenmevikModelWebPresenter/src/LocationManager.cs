using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// The current location in the server's content: its channel and collection are the cache's
	/// presenter items of them (created in the cache on first read, their data then fetched from
	/// the server); none while the location names none (id 0).
	/// </summary>
	public class LocationManager : BindableObject, ILocationManager
	{
		private readonly ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;
		private LocationContext m_locationContext = new LocationContext(0, 0);

		public LocationManager(ICommonPresenterDataGlobalCache presenterDataGlobalCache)
		{
			m_presenterDataGlobalCache = presenterDataGlobalCache;
		}

		public LocationContext LocationContext
		{
			get { return m_locationContext; }
		}

		public void Init(LocationContext locationContext)
		{
			m_locationContext = locationContext;
			RaisePropertyChanged("LocationContext");
		}

		public IPresenterItemChannel GetCurrentChannel()
		{
			if (m_locationContext.ChannelId == 0)
			{
				return null;
			}
			return m_presenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(m_locationContext.ChannelId)) as IPresenterItemChannel;
		}

		public IPresenterItemCollection GetCurrentCollection()
		{
			if (m_locationContext.ChannelId == 0 || m_locationContext.CollectionId == 0)
			{
				return null;
			}
			return m_presenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(m_locationContext.ChannelId, m_locationContext.CollectionId)) as IPresenterItemCollection;
		}
	}
}
