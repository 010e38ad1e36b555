using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Which sectors the sector navigation stops at.
    /// </summary>
    public interface ISectorNavigationFilter
    {
        bool AcceptsSector(IPresenterItemSector sector);
    }
}
