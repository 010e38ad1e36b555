using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// Raised when a match joins the cache.
    /// </summary>
    public delegate void PresenterItemMatchAddedHandler(IPresenterItemMatch presenterItemMatch);
}
