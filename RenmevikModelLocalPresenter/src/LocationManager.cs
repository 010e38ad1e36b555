/*
 * Holds the current library location as a channel id and a collection id, and looks up the
 * matching presenter items in the global presenter data cache. Init replaces the whole context and
 * raises a change notification for LocationContext. The two getters read the context anew on each
 * call, so they follow the latest Init.
 */
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// The current location in the local library; its channel and collection are the presenter
    /// items the cache holds for them (none while not cached).
    /// </summary>
    public class LocationManager : BindableObject, ILocationManager
    {
        private readonly IGlobalCacheManager m_globalCacheManager;
        /// <summary>
        /// Both ids are zero until Init is called.
        /// </summary>
        private LocationContext m_locationContext = new LocationContext(0, 0);

        public LocationManager(IGlobalCacheManager globalCacheManager)
        {
            m_globalCacheManager = globalCacheManager;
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

        /// <summary>
        /// Returns null when the cache has no item for the channel reference or that item isn't a
        /// channel.
        /// </summary>
        public IPresenterItemChannel GetCurrentChannel()
        {
            return m_globalCacheManager.PresenterDataGlobalCache.FindPresenterItem(new DCPReference(m_locationContext.ChannelId)) as IPresenterItemChannel;
        }

        public IPresenterItemCollection GetCurrentCollection()
        {
            // Works like the channel lookup, but builds the reference from the local pool id and
            // the collection id, and returns null for a missing item or one that isn't a
            // collection.
            return m_globalCacheManager.PresenterDataGlobalCache.FindPresenterItem(new DCPReference(PIMatch.LocalPoolId, m_locationContext.CollectionId)) as IPresenterItemCollection;
        }
    }
}
