/*
 * Every public request goes through TryFindMatches, which turns the store's match ids into cached
 * presenter items, keeps those of the current collection and document kind, then filters and sorts
 * them if a search is given. The request then raises its count, page or single-match event with
 * the caller's query token. If reading or filtering throws, only the error event is raised and the
 * request raises nothing else. The cache manager is the only state kept, so the requests do not
 * depend on one another or on their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// Lists the matches of the local store (TxManager) as the presenter items the cache holds for
    /// them: those of the current collection (all of them outside a collection) that pass the
    /// search's filters, in the search's order, one page (start and end index included) at a
    /// time. The answers are raised before the call returns.
    /// </summary>
    public class MatchListDataRetriever : IPresenterItemMatchListDataRetriever
    {
        /// <summary>
        /// Resolves the collection and each match id to the presenter item the cache holds for it.
        /// </summary>
        private readonly IGlobalCacheManager m_globalCacheManager;

        public MatchListDataRetriever(IGlobalCacheManager globalCacheManager)
        {
            m_globalCacheManager = Guard.ArgumentNull("globalCacheManager", globalCacheManager);
        }

        /// <summary>
        /// All four events are raised on the calling thread, inside the call that causes them; the
        /// three answer events pass back the queryToken given to the call.
        /// </summary>
        public event PresenterItemMatchListRetrievedHandler PresenterItemMatchListRetrieved;
        public event PresenterItemMatchTotalCountRetrievedHandler PresenterItemMatchTotalCountRetrieved;
        public event PresenterItemMatchRetrievedHandler PresenterItemMatchRetrieved;
        public event DataAccessorErrorHandler PresenterItemMatchListDataRetrieverError;

        /// <summary>
        /// A null documentKind lists trailers and other matches alike; a value keeps only the
        /// matches whose IsTrailer agrees with whether it is Trailer.
        /// </summary>
        public void RetrievePresenterItemMatchList(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken, Document.KindEnum? documentKind)
        {
            List<IPresenterItemMatch> matches;
            if (TryFindMatches(locationManager, searchContext, documentKind, out matches))
            {
                RaiseListRetrieved(matches, startIndex, endIndex, queryToken);
            }
        }

        public void RetrievePresenterItemMatchTotalCount(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, QueryToken queryToken)
        {
            List<IPresenterItemMatch> matches;
            // No document kind is passed here, so the count covers every kind even when the list
            // of a later call is restricted to one.
            if (TryFindMatches(locationManager, searchContext, null, out matches))
            {
                PresenterItemMatchTotalCountRetrieved?.Invoke(matches.Count, queryToken);
            }
        }

        public void RetrievePresenterItemMatchTotalCountAndList(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken, Document.KindEnum? documentKind)
        {
            List<IPresenterItemMatch> matches;
            if (TryFindMatches(locationManager, searchContext, documentKind, out matches))
            {
                // The count is raised before the page, both computed from the same list.
                PresenterItemMatchTotalCountRetrieved?.Invoke(matches.Count, queryToken);
                RaiseListRetrieved(matches, startIndex, endIndex, queryToken);
            }
        }

        /// <summary>
        /// The match of the current collection modified last (null when there is none).
        /// </summary>
        public void RetrieveMostRecentPresenterItemMatch(ISessionManager sessionManager, ILocationManager locationManager, QueryToken queryToken)
        {
            List<IPresenterItemMatch> matches;
            // A null search context skips filters and sorting; an empty result gives
            // FirstOrDefault null, which is still raised as the answer.
            if (TryFindMatches(locationManager, null, null, out matches))
            {
                PresenterItemMatchRetrieved?.Invoke(matches.OrderByDescending(match => match.ModifiedDate).FirstOrDefault(), queryToken);
            }
        }

        private void RaiseListRetrieved(List<IPresenterItemMatch> matches, long startIndex, long endIndex, QueryToken queryToken)
        {
            // Indices are inclusive and clamped: with 5 matches, start 3 and end 10 give first 3
            // and last 4, a page of 2; a negative start becomes 0.
            long first = System.Math.Max(0, startIndex);
            long last = System.Math.Min(endIndex, matches.Count - 1L);
            // With no matches last is -1, so the page is empty rather than a failing GetRange.
            IEnumerable<IPresenterItemMatch> page = first <= last ? matches.GetRange((int)first, (int)(last - first + 1)) : new List<IPresenterItemMatch>();
            PresenterItemMatchListRetrieved?.Invoke(page, queryToken);
        }

        /// <summary>
        /// Reads the store; a failure is raised as the retriever's error and gives false.
        /// </summary>
        private bool TryFindMatches(ILocationManager locationManager, SearchContext searchContext, Document.KindEnum? documentKind, out List<IPresenterItemMatch> matches)
        {
            try
            {
                // A collection id of 0 means no collection is chosen, and every match is kept.
                long collectionId = locationManager.LocationContext.CollectionId;
                // If the cache returns something that is not a PICollection, currentCollection is
                // null and only the matches' own owner lists decide membership.
                PICollection currentCollection = collectionId == 0 ? null : m_globalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, collectionId)) as PICollection;
                // This query is lazy: the store ids, cache lookups and filters run only at ToList
                // below, which is why that call sits inside the try and its failures reach the
                // error event.
                IEnumerable<IPresenterItemMatch> found = TxManager.Instance.GetMatchIds()
                    .Select(id => m_globalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, id)) as IPresenterItemMatch)
                    .Where(match => match != null)
                    .Where(match => collectionId == 0 || IsInCollection(match, collectionId, currentCollection))
                    .Where(match => !documentKind.HasValue || match.IsTrailer == (documentKind.Value == Document.KindEnum.Trailer));

                // Filtering happens before sorting, so only the kept matches are ordered.
                if (searchContext != null)
                {
                    found = found.Where(match => PassesFilters(match, searchContext.FilterContext));
                    found = Sort(found, searchContext.SortingContext);
                }

                matches = found.ToList();
                return true;
            }
            catch (Exception exception)
            {
                // The out parameter must be assigned even on failure; callers test the return
                // value and never read it then.
                matches = null;
                PresenterItemMatchListDataRetrieverError?.Invoke(exception);
                return false;
            }
        }

        /// <summary>
        /// A match belongs to the collection that the store lists it in, or that it names as its
        /// owner.
        /// </summary>
        private static bool IsInCollection(IPresenterItemMatch match, long collectionId, PICollection collection)
        {
            // Either test is enough: the collection's own list of match ids, or any owner of the
            // match whose id equals the current collection id.
            return (collection != null && collection.MatchIds.Contains(match.Id)) || match.OwnerCollectionList.Any(owner => owner.Id == collectionId);
        }

        #region Search

        /// <summary>
        /// Every filter must pass. A text filter on segments looks in the segments' names and
        /// keywords, on any other source in the match's name, description and keywords (case and
        /// accents ignored). A keyword filter wants all (And) or any (Or) of its keywords among the
        /// match's keywords, or among its segments' for a segment filter.
        /// </summary>
        private static bool PassesFilters(IPresenterItemMatch match, FilterContext filterContext)
        {
            // No filter context lets every match through.
            if (filterContext == null)
            {
                return true;
            }

            // Each of the four sources whose string filter has a non-empty request must match;
            // with none set, All over an empty sequence is true. Only Segment reads segment texts,
            // and the other three read the match's texts. Matching is a substring test after both
            // sides are normalized the same way.
            if (!new[] { IFilter.FilterSourceFlags.Title, IFilter.FilterSourceFlags.Match, IFilter.FilterSourceFlags.Segment, IFilter.FilterSourceFlags.Video }
                .Select(source => filterContext.GetStringFilter(source))
                .Where(filter => filter != null && !string.IsNullOrEmpty(filter.StringRequest))
                .All(filter => TextsOf(match, filter.FilterSource).Any(text => Normalize(text).Contains(Normalize(filter.StringRequest)))))
            {
                return false;
            }

            // Keyword filters with an empty keyword list are skipped rather than failing or
            // passing everything.
            foreach (KeywordFilter keywordFilter in filterContext.GetAllKeywordFilterList().Where(filter => filter.KeywordList.Count > 0))
            {
                List<Keyword> keywords = KeywordsOf(match, keywordFilter.FilterSource).ToList();
                // And needs every filter keyword among the match's keywords, Or needs at least
                // one; Contains uses the Keyword type's own equality.
                bool passes = keywordFilter.Logic == KeywordFilter.LogicEnum.And
                    ? keywordFilter.KeywordList.All(keyword => keywords.Contains(keyword))
                    : keywordFilter.KeywordList.Any(keyword => keywords.Contains(keyword));
                if (!passes)
                {
                    return false;
                }
            }

            return true;
        }

        private static IEnumerable<IPresenterItemSegment> SegmentsOf(IPresenterItemMatch match)
        {
            // Segments of all scenes are flattened into one sequence, scene by scene.
            return match.SceneList.SelectMany(scene => scene.SegmentList);
        }

        private static IEnumerable<string> TextsOf(IPresenterItemMatch match, IFilter.FilterSourceFlags source)
        {
            if (source == IFilter.FilterSourceFlags.Segment)
            {
                // Each segment gives its name followed by its keyword texts, so a request can
                // match any segment's name or keyword.
                return SegmentsOf(match).SelectMany(segment => new[] { segment.Name }.Concat(KeywordTexts(segment)));
            }
            return new[] { match.Name, match.Description }.Concat(KeywordTexts(match));
        }

        private static IEnumerable<string> KeywordTexts(IPresenterItem item)
        {
            // The IsKeywordListNull check keeps an item without a keyword list from being read; it
            // simply adds no texts.
            return item.IsKeywordListNull ? Enumerable.Empty<string>() : item.KeywordList.Select(keyword => keyword.ToString());
        }

        private static IEnumerable<Keyword> KeywordsOf(IPresenterItemMatch match, IFilter.FilterSourceFlags source)
        {
            IEnumerable<IPresenterItem> items = source == IFilter.FilterSourceFlags.Segment ? SegmentsOf(match).Cast<IPresenterItem>() : new IPresenterItem[] { match };
            return items.Where(item => !item.IsKeywordListNull).SelectMany(item => item.KeywordList);
        }

        private static string Normalize(string text)
        {
            // Null or empty text becomes an empty string, so a null name never throws; it cannot
            // contain a non-empty request.
            return string.IsNullOrEmpty(text) ? string.Empty : DataFormatter.RemoveDiacritics(text).ToLowerInvariant();
        }

        #endregion

        #region Sort

        /// <summary>
        /// By name (accents ignored), by last modification, promoted matches first (then newest
        /// first), or by date, which is the creation date; descending unless the context is
        /// ascending. Equal keys keep the store's order.
        /// </summary>
        private static IEnumerable<IPresenterItemMatch> Sort(IEnumerable<IPresenterItemMatch> matches, SortingContext sortingContext)
        {
            if (sortingContext == null)
            {
                // Without a sorting context the matches keep the store's order.
                return matches;
            }

            switch (sortingContext.SortOrder)
            {
                case SortingContext.SortOrderEnum.Name:
                case SortingContext.SortOrderEnum.SortByName:
                    // Names are normalized before comparing, so accents and case do not change
                    // their place; the remaining comparison follows the current culture.
                    return Order(matches, match => Normalize(match.Name), StringComparer.CurrentCulture, sortingContext.IsAscending);
                case SortingContext.SortOrderEnum.ModificationDateTime:
                case SortingContext.SortOrderEnum.SortByLastModificationDate:
                    return Order(matches, match => match.ModifiedDate, Comparer<DateTime>.Default, sortingContext.IsAscending);
                case SortingContext.SortOrderEnum.PublishMatchesFirst:
                    // This order ignores IsAscending: a descending sort on the boolean puts true,
                    // the promoted matches, before false.
                    return matches.OrderByDescending(match => match.IsPromoted).ThenByDescending(match => match.CreatedDate);
                default:
                    // Any other sort order falls back to the creation date, in the direction the
                    // context asks for.
                    return Order(matches, match => match.CreatedDate, Comparer<DateTime>.Default, sortingContext.IsAscending);
            }
        }

        private static IEnumerable<IPresenterItemMatch> Order<TKey>(IEnumerable<IPresenterItemMatch> matches, Func<IPresenterItemMatch, TKey> key, IComparer<TKey> comparer, bool isAscending)
        {
            // Both sorts are deferred and run only when TryFindMatches calls ToList.
            return isAscending ? matches.OrderBy(key, comparer) : matches.OrderByDescending(key, comparer);
        }

        #endregion
    }
}
