using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A section of a playlist.
    /// </summary>
    public interface IPlaylistSection : IPresenterItemSection
    {
        ReadOnlyObservableCollection<IPlaylistSector> PlaylistSectorList { get; }

        /// <summary>The playlist the section is in.</summary>
        IPlaylistBase ParentPlaylist { get; }

        /// <summary>The scene whose media the section plays.</summary>
        IPresenterItemScene Scene { get; }
    }
}
