using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A playlist whose sectors are listed one by one.
    /// </summary>
    public interface IStaticPlaylist : IPlaylistBase
    {
        int SectorCount { get; }
        long TotalItemsCount { get; }
    }
}
