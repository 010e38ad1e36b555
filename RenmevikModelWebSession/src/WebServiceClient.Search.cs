using System;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.LibraryCore.WebServices;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The search calls of the web service: a channel's segments that a search finds, the
    /// keywords of segments, the user's playlists and subscriptions. Each posts its arguments,
    /// named as here, to "{server}api/{Operation}".
    /// </summary>
    public partial class WebServiceClient
    {
        #region Segment search

        /// <summary>
        /// The segments of the channel (of one of its collections when collectionId is not 0)
        /// that the search finds, each with its match, from startIndex to endIndex (both included).
        /// </summary>
        public void GetChannelSegmentInfoListAsync(long channelId, long collectionId, SearchContext searchContext, long startIndex, long endIndex, string securityToken, object userState = null)
        {
            Invoke<SegmentSearchInfo[]>("GetChannelSegmentInfoList", SegmentSearch(channelId, collectionId, searchContext, startIndex, endIndex, securityToken), userState, e => GetChannelSegmentInfoListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<SegmentSearchInfo[]>> GetChannelSegmentInfoListCompleted;

        /// <summary>The number of segments the search finds.</summary>
        public void GetChannelSegmentInfoCountAsync(long channelId, long collectionId, SearchContext searchContext, string securityToken, object userState = null)
        {
            Invoke<long>("GetChannelSegmentInfoCount", SegmentSearch(channelId, collectionId, searchContext, 0, -1, securityToken), userState, e => GetChannelSegmentInfoCountCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<long>> GetChannelSegmentInfoCountCompleted;

        /// <summary>A page of the segments the search finds, with their number.</summary>
        public void GetChannelSegmentInfoListPageAsync(long channelId, long collectionId, SearchContext searchContext, long startIndex, long endIndex, string securityToken, object userState = null)
        {
            Invoke<SegmentSearchInfoListPage>("GetChannelSegmentInfoListPage", SegmentSearch(channelId, collectionId, searchContext, startIndex, endIndex, securityToken), userState, e => GetChannelSegmentInfoListPageCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<SegmentSearchInfoListPage>> GetChannelSegmentInfoListPageCompleted;

        /// <summary>The keywords of each segment named (by id).</summary>
        public void GetSegmentKeywordListWithIdListFromIdListAsync(long[] segmentIds, string securityToken, object userState = null)
        {
            Invoke<KeywordListWithId[]>("GetSegmentKeywordListWithIdListFromIdList", new { SegmentIds = segmentIds, SecurityToken = securityToken }, userState, e => GetSegmentKeywordListWithIdListFromIdListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<KeywordListWithId[]>> GetSegmentKeywordListWithIdListFromIdListCompleted;

        private static object SegmentSearch(long channelId, long collectionId, SearchContext searchContext, long startIndex, long endIndex, string securityToken)
        {
            return ContentSearch(channelId, collectionId, searchContext, IFilter.FilterSourceFlags.IsSourceSegment, startIndex, endIndex, securityToken, null);
        }

        #endregion

        #region Playlists

        /// <summary>
        /// The user's playlists of the kinds asked (of the channel poolId when given, whose name
        /// holds searchString when given), in the order asked, from startIndex to endIndex (both
        /// included), with their number.
        /// </summary>
        public void SearchPlayListAsync(int startIndex, int endIndex, SearchPlayListFlagEnum targetPlayList, string searchString, long? poolId, PlayListSortOrderEnum sortOrder, string securityToken, object userState = null)
        {
            Invoke<PlaylistInfoListPage>("SearchPlayList", new { StartIndex = startIndex, EndIndex = endIndex, TargetPlayList = targetPlayList, SearchString = searchString, PoolId = poolId, SortOrder = sortOrder, SecurityToken = securityToken }, userState, e => SearchPlayListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<PlaylistInfoListPage>> SearchPlayListCompleted;

        /// <summary>
        /// A smart playlist as the service gives it: where it searches (Context), and the search
        /// as its text (on the segments' names and descriptions) and order.
        /// </summary>
        private class SmartPlaylistAnswer
        {
            public string Name { get; set; }
            public int MaxResultItemCount { get; set; }
            public DCPReference Context { get; set; }
            public SortingContext.SortOrderEnum SortOrder { get; set; }
            public bool IsAscending { get; set; }
            public string Text { get; set; }

            public SmartPlayList ToSmartPlayList()
            {
                var searchContext = new SearchContext(new SortingContext(SortOrder, IsAscending));
                if (!string.IsNullOrEmpty(Text))
                {
                    searchContext.FilterContext.ReplaceAllFilter(new StringFilter(Text, IFilter.FilterSourceFlags.IsSourceSegment));
                }
                return new SmartPlayList
                {
                    Name = Name,
                    MaxResultItemCount = MaxResultItemCount,
                    Query = new SmartPlayListQuery { Context = Context, SearchContext = searchContext },
                };
            }
        }

        #endregion

        #region Subscriptions

        /// <summary>The channels and collections the user has access to, with the access rights and state of each.</summary>
        public void GetUserSubscriptionListAsync(string securityToken, object userState = null)
        {
            Invoke<ChannelAndCollectionAccessInfo[]>("GetUserSubscriptionList", new { SecurityToken = securityToken }, userState, e => GetUserSubscriptionListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<ChannelAndCollectionAccessInfo[]>> GetUserSubscriptionListCompleted;

        #endregion
    }
}
