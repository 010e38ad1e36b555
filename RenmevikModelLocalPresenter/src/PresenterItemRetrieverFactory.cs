/*
 * Hands out the local library's data retrievers, each built on the single global cache manager
 * given at construction, so every retriever works from the same cache. Match lists and collection
 * lists have local retrievers, while segment lists, favorites and playlists throw
 * NotSupportedException.
 */
using System;
using Renmevik.Common;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// The retrievers of the local library: its matches and collections. Favorites and playlists
    /// are the web's; the local segment list is not written yet (no local screen lists segments).
    /// </summary>
    public class PresenterItemRetrieverFactory : IPresenterItemRetrieverFactory
    {
        private readonly IGlobalCacheManager m_globalCacheManager;

        public PresenterItemRetrieverFactory(IGlobalCacheManager globalCacheManager)
        {
            // The value stored is the one Guard.ArgumentNull returns for the checked argument.
            m_globalCacheManager = Guard.ArgumentNull("globalCacheManager", globalCacheManager);
        }

        public IPresenterItemMatchListDataRetriever CreatePresenterItemMatchListDataRetriever()
        {
            // A new retriever is made on each call, so subscribers of one retriever do not receive
            // another retriever's events.
            return new MatchListDataRetriever(m_globalCacheManager);
        }

        public IPresenterItemSegmentListDataRetriever CreatePresenterItemSegmentListDataRetriever(bool withInternalCache)
        {
            // withInternalCache makes no difference, because every call throws.
            throw new NotSupportedException("The local library has no segment list retriever yet.");
        }

        public IPresenterItemCollectionListDataRetriever CreatePresenterItemCollectionListDataRetriever()
        {
            return new CollectionListDataRetriever(m_globalCacheManager);
        }

        public IPresenterItemMatchListDataRetriever CreateFavoritePresenterItemMatchDataRetriever()
        {
            throw new NotSupportedException("Favorites are kept on the web, not in the local library.");
        }

        public IPresenterItemPlaylistListDataRetriever CreatePresenterItemPlaylistListDataRetriever()
        {
            throw new NotSupportedException("Playlists are kept on the web, not in the local library.");
        }
    }
}
