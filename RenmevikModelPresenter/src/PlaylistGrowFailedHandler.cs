using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when a playlist could not grow.
    /// </summary>
    public delegate void PlaylistGrowFailedHandler(IPlaylistBase playlist);
}
