/*
 * Start-up values of the presenter: the content reference to open, the default application mode, a
 * player context and the InitParamsUpdatedByApplicationContext flag.
 */
using Renmevik.Library.Base;
using Renmevik.Library.Common;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// The presenter's start-up values.
    /// </summary>
    public interface IPresenterInitSettings : ISettings
    {
        DCPReference InitContentReference { get; }
        ApplicationMode DefaultPresenterMode { get; }
        bool InitParamsUpdatedByApplicationContext { get; }
        IPlayerContext PlayerContext { get; }
    }
}
