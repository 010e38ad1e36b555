using System;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// Which of the user's playlists a playlist search lists: the static ones, the smart ones or
    /// both.
    /// </summary>
    [Flags]
    public enum SearchPlayListFlagEnum
    {
        StaticPlaylist = 0x1,
        SmartPlaylist = 0x2,
        SmartStaticPlaylist = StaticPlaylist | SmartPlaylist
    }
}
