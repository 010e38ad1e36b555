using System;
using Renmevik.Model.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Names the sector (an event of the match) that a view asks the player to go to.
    /// </summary>
    public class SectorNavigationEventArgs : EventArgs
    {
        public SectorNavigationEventArgs(IPresenterItemSector sector)
        {
            Sector = sector;
        }

        public IPresenterItemSector Sector { get; private set; }
    }
}
