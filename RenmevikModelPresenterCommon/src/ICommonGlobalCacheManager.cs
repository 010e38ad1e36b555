using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// A global cache manager of the server's content, with its common cache.
    /// </summary>
    public interface ICommonGlobalCacheManager : IGlobalCacheManager
    {
        ICommonPresenterDataGlobalCache CommonPresenterDataGlobalCache { get; }
    }
}
