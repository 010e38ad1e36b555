namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// Identifies a navigation root, one for each way the application controller navigates the
    /// library (NavigateByAllVideos, NavigateByCollections, NavigateByFavorites,
    /// NavigateBySubscriptions).
    /// </summary>
    public enum NavigationRootId
    {
        AllVideos,
        Collections,
        Favorites,
        Subscriptions
    }
}
