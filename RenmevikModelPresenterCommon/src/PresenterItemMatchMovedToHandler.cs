using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// Raised when a match moves from one collection to another.
    /// </summary>
    public delegate void PresenterItemMatchMovedToHandler(IPresenterItemMatch presenterItemMatch, IPresenterItemCollection fromCollection, IPresenterItemCollection toCollection);
}
