using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// The cache and the item factory of the local presenter context.
    /// </summary>
    public class GlobalCacheManager : IGlobalCacheManager
    {
        public GlobalCacheManager(IPresenterContext presenterContext)
        {
            PresenterItemFactory local = new PresenterItemFactory(presenterContext);
            PresenterItemFactory = local;
            PresenterDataGlobalCache = new PresenterDataGlobalCache(local);
        }

        public ICommonPresenterDataGlobalCache PresenterDataGlobalCache { get; private set; }

        public IPresenterItemFactory PresenterItemFactory { get; private set; }
    }
}
