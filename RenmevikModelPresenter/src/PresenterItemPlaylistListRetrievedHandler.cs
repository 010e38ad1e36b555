using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised with a page of playlists and the number of playlists in all.
    /// </summary>
    public delegate void PresenterItemPlaylistListRetrievedHandler(IPlaylistBase[] playlists, long totalCount, QueryToken queryToken);
}
