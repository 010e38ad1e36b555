using Renmevik.Model.Presenter;

namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// Called when the application controller has entered tagger mode for a presenter item.
    /// </summary>
    public delegate void TaggerModeEnteredHandler(IPresenterItem presenterItem);
}
