namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A match asked for with IGlobalCacheManager.LoadMatch is loaded (its scenes and segments
    /// with it).
    /// </summary>
    public delegate void MatchLoadedHandler(IPresenterItemMatch presenterItemMatch, object userState);
}
