using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// Raised when a match leaves the cache, with the index it had.
    /// </summary>
    public delegate void PresenterItemMatchRemovedHandler(IPresenterItemMatch presenterItemMatch, int index);
}
