using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// Called when playback reaches the sector it was asked to play to.
    /// </summary>
    public delegate void PlayToSectorReachedHandler(IPresenterItemSector sector);
}
