/*
 * Declares a paged retriever of a user's playlists. It can fetch static playlists, smart playlists
 * or both, each asked for by start and end index and a sort order. A search string and a pool id
 * can narrow the query, and a query token can tag it. The methods return void, so the two events
 * are the interface's only way to hand back a page or a failure.
 */
using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Retrieves pages of the user's playlists.
    /// </summary>
    public interface IPresenterItemPlaylistListDataRetriever
    {
        event PresenterItemPlaylistListRetrievedHandler PresenterItemPlaylistListRetrieved;
        event DataAccessorErrorHandler PresenterItemPlaylistListError;

        void RetrieveUserStaticPlaylistList(ISessionManager sessionManager, int startindex, int endindex, PlaylistSortOrder order, QueryToken queryToken = null, string searchString = null, long? poolId = null);
        void RetrieveUserSmartPlaylistList(ISessionManager sessionManager, int startindex, int endindex, PlaylistSortOrder order, QueryToken queryToken = null, string searchString = null, long? poolId = null);
        void RetrieveUserPlaylistList(ISessionManager sessionManager, int startindex, int endindex, PlaylistSortOrder order, QueryToken queryToken = null, string searchString = null, long? poolId = null);
    }
}
