using System;
using System.ComponentModel;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The list, search, match and playlist calls of the web service that the web presenter
    /// (its retrievers and items) makes. Each posts its arguments, named as here, to
    /// "{server}api/{Operation}".
    /// </summary>
    public partial class WebServiceClient
    {
        #region Channels

        /// <summary>The channel's extended information.</summary>
        public void GetChannelExtendedInfoAsync(long channelId, string securityToken, object userState = null)
        {
            Invoke<ChannelExtended>("GetChannelExtendedInfo", new { ChannelId = channelId, SecurityToken = securityToken }, userState, e => GetChannelExtendedInfoCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<ChannelExtended>> GetChannelExtendedInfoCompleted;

        /// <summary>The keywords used on the segments of the channel of the edition context, with their use counts.</summary>
        public void GetSegmentKeywordManagerAsync(EditionContext editionContext, object userState = null)
        {
            Invoke<KeywordManagerRawItem[]>("GetSegmentKeywordManager", new { EditionContext = editionContext }, userState, e => GetSegmentKeywordManagerCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<KeywordManagerRawItem[]>> GetSegmentKeywordManagerCompleted;

        #endregion

        #region Match lists

        /// <summary>
        /// The matches of the channel (of one of its collections when collectionId is not 0) that
        /// the search finds, in its order, from startIndex to endIndex (both included).
        /// </summary>
        public void GetMatchInfoListAsync(long channelId, long collectionId, SearchContext searchContext, long startIndex, long endIndex, string securityToken, object userState = null, Document.KindEnum? documentKind = null)
        {
            Invoke<MatchBasic[]>("GetMatchInfoList", MatchSearch(channelId, collectionId, searchContext, startIndex, endIndex, securityToken, documentKind), userState, e => GetMatchInfoListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<MatchBasic[]>> GetMatchInfoListCompleted;

        /// <summary>The number of matches the search finds.</summary>
        public void GetMatchInfoCountAsync(long channelId, long collectionId, SearchContext searchContext, string securityToken, object userState = null)
        {
            Invoke<long>("GetMatchInfoCount", MatchSearch(channelId, collectionId, searchContext, 0, -1, securityToken, null), userState, e => GetMatchInfoCountCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<long>> GetMatchInfoCountCompleted;

        /// <summary>A page of the matches the search finds, with their number.</summary>
        public void GetMatchInfoListPageAsync(long channelId, long collectionId, SearchContext searchContext, long startIndex, long endIndex, string securityToken, object userState = null, Document.KindEnum? documentKind = null)
        {
            Invoke<MatchBasicListPage>("GetMatchInfoListPage", MatchSearch(channelId, collectionId, searchContext, startIndex, endIndex, securityToken, documentKind), userState, e => GetMatchInfoListPageCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<MatchBasicListPage>> GetMatchInfoListPageCompleted;

        /// <summary>
        /// A match search as the service takes it: the sort order, and the text asked for in the
        /// matches' names and descriptions (the string filters of the search context).
        /// </summary>
        private static object MatchSearch(long channelId, long collectionId, SearchContext searchContext, long startIndex, long endIndex, string securityToken, Document.KindEnum? documentKind)
        {
            return ContentSearch(channelId, collectionId, searchContext, IFilter.FilterSourceFlags.IsSourceMatch, startIndex, endIndex, securityToken, documentKind);
        }

        /// <summary>
        /// A search of matches or segments: the text is the string filter on the given source,
        /// else the title one; the items are those under the navigation path.
        /// </summary>
        private static object ContentSearch(long channelId, long collectionId, SearchContext searchContext, IFilter.FilterSourceFlags textSource, long startIndex, long endIndex, string securityToken, Document.KindEnum? documentKind)
        {
            SortingContext sorting = searchContext == null ? null : searchContext.SortingContext;
            string text = null;
            if (searchContext != null)
            {
                StringFilter filter = searchContext.FilterContext.GetStringFilter(textSource) ?? searchContext.FilterContext.GetStringFilter(IFilter.FilterSourceFlags.Title);
                text = filter == null ? null : filter.StringRequest;
            }
            return new
            {
                ChannelId = channelId,
                CollectionId = collectionId,
                SortOrder = sorting == null ? SortingContext.SortOrderEnum.Date : sorting.SortOrder,
                IsAscending = sorting != null && sorting.IsAscending,
                Text = text,
                Path = searchContext == null ? new object[0] : searchContext.NavigationContext.NavigationPath.Select(item => NavigationStep(item.NavigationHeader.NavigationSource, item.KeywordValue)).ToArray(),
                StartIndex = startIndex,
                EndIndex = endIndex,
                DocumentKind = documentKind,
                SecurityToken = securityToken,
            };
        }

        #endregion
    }
}
