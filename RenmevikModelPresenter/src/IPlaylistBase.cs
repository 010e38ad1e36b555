/*
 * Declares a playlist document: its sections as a read-only observable list, events for growing
 * and for a failed grow, and two lookups that find a playlist sector from a content reference or
 * from a presenter item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A playlist: a document made of sections of sectors.
    /// </summary>
    public interface IPlaylistBase : IPresenterItemDocument
    {
        ReadOnlyObservableCollection<IPlaylistSection> PlaylistSectionList { get; }

        event PlaylistGrownHandler Grown;
        event PlaylistGrowFailedHandler GrowFailed;

        IPresenterItemSector FindPlaylistSectorFromContentReference(DCPReference contentReference);
        IPresenterItemSector FindPlaylistSectorFromPresenterItem(IPresenterItem presenterItem);
    }
}
