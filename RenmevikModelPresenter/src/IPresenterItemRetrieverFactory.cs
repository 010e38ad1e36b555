/*
 * Declares the factory a presenter context uses to get its retrievers: one each for matches,
 * segments, collections, favorite matches and playlists. Favorites come back as a match-list
 * retriever. Only the segment retriever takes an option, which says whether it keeps an internal
 * cache.
 */
using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Creates the data retrievers of a presenter context.
    /// </summary>
    public interface IPresenterItemRetrieverFactory
    {
        IPresenterItemMatchListDataRetriever CreatePresenterItemMatchListDataRetriever();
        IPresenterItemSegmentListDataRetriever CreatePresenterItemSegmentListDataRetriever(bool withInternalCache);
        IPresenterItemCollectionListDataRetriever CreatePresenterItemCollectionListDataRetriever();
        IPresenterItemMatchListDataRetriever CreateFavoritePresenterItemMatchDataRetriever();
        IPresenterItemPlaylistListDataRetriever CreatePresenterItemPlaylistListDataRetriever();
    }
}
