/*
 * Extends the playlist base with paged growth: CanGrow checks a grow position, GrowAsync starts a
 * grow, and AddPresenterItems inserts items at a position, optionally clearing first and
 * optionally notifying.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A playlist built from a query, that grows page by page.
    /// </summary>
    public interface ISmartPlaylist : IPlaylistBase
    {
        bool IsGrowable { get; }
        bool IsAddingItems { get; }
        int ItemsPerPage { get; set; }
        long TotalItemsCount { get; }

        bool CanGrow(PlaylistGrowPosition growPosition);
        void GrowAsync(PlaylistGrowPosition growPosition);
        void AddPresenterItems(IList<IPresenterItem> presenterItems, PlaylistGrowPosition growPosition, bool clear, bool notify);
    }
}
