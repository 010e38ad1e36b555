using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A sector of a playlist section: it plays a presenter item.
    /// </summary>
    public interface IPlaylistSector : IPresenterItemSector
    {
        IPresenterItem PresenterItem { get; }

        /// <summary>The playlist section the sector is in.</summary>
        IPlaylistSection ParentPlaylistSection { get; }

        /// <summary>The index of the sector's section in its playlist.</summary>
        int IndexInParentPlaylist { get; set; }

        new bool IsPlayable { get; set; }
    }
}
