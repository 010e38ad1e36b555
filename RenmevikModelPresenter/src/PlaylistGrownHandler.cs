using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when a playlist has grown by new sections.
    /// </summary>
    public delegate void PlaylistGrownHandler(IPlaylistBase playlist, List<IPlaylistSection> newSections, PlaylistGrowPosition growPosition);
}
