// Stand-in for the back-end web service: the search calls of WebServiceClient.Search.cs (a
// channel's segments that a search finds, segments' keywords, the user's playlists, a smart
// playlist's query, the user's subscriptions), answered from the ContentStore and PlaylistStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BackEndServer
{
    public record SegmentIdListRequest(long[] SegmentIds, string SecurityToken);
    public record SearchPlayListRequest(int StartIndex, int EndIndex, int TargetPlayList, string SearchString, long? PoolId, int SortOrder, string SecurityToken);
    public record PlaylistRequest(long PlaylistId, string SecurityToken);

    public sealed partial class BackEndServer
    {
        // Renmevik.LibraryCore.WebServices.SearchPlayListFlagEnum and PlayListSortOrderEnum.
        private const int StaticPlaylistFlag = 0x1, SmartPlaylistFlag = 0x2;
        private const int PlaylistById = 0, PlaylistByName = 1, PlaylistNewestFirst = 2, PlaylistByNameDesc = 3, PlaylistByCreation = 4, PlaylistByCreationDesc = 5;
        // Renmevik.Library.Base.PlayListBasicInfo.KindEnum.
        private const int KindSmart = 0, KindStatic = 1;
        // ChannelAndCollectionAccessInfo: AccessEnum (Read, Full), SubscriptionStateEnum, rights (128: download).
        private const int AccessRead = 1, AccessFull = 2, SubscriptionStateActive = 0, SubscriptionStateExpired = 1;
        private const long ReadRight = 1, AllRights = 0xFF;

        private void MapSearch()
        {
            m_app.MapPost("/api/GetChannelSegmentInfoList", (MatchSearchRequest r) => Results.Json(Page(SearchSegments(r), r).ToArray()));
            m_app.MapPost("/api/GetChannelSegmentInfoCount", (MatchSearchRequest r) => Results.Json((long)SearchSegments(r).Count));
            m_app.MapPost("/api/GetChannelSegmentInfoListPage", (MatchSearchRequest r) =>
            {
                List<object> found = SearchSegments(r);
                return Results.Json(new { TotalSegmentCount = (long)found.Count, SegmentList = Page(found, r).ToArray() });
            });
            m_app.MapPost("/api/GetSegmentKeywordListWithIdListFromIdList", (SegmentIdListRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                return (r.SegmentIds ?? new long[0]).Select(Content.FindSegment)
                    .Where(found => found.Item1 != null && Content.CanRead(account, Content.FindCollection(found.Item1.ChannelId, found.Item1.CollectionId)))
                    .Select(found => new { Id = found.Item3.Id, KeywordList = found.Item3.Keywords }).ToArray();
            });

            m_app.MapPost("/admin/smartplaylists", (SmartPlaylist r) => Results.Json(new { PlaylistId = Playlists.Add(r).Id }));
            // The playlists of the channels the user reads (owns, or that share a collection), of
            // the kinds asked, in the order asked.
            m_app.MapPost("/api/SearchPlayList", (SearchPlayListRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                var found = Playlists.All()
                    .Where(p => (p.IsSmart ? (r.TargetPlayList & SmartPlaylistFlag) != 0 : (r.TargetPlayList & StaticPlaylistFlag) != 0)
                        && (r.PoolId == null || p.ChannelId == r.PoolId)
                        && (string.IsNullOrEmpty(r.SearchString) || (p.Name ?? "").Contains(r.SearchString, StringComparison.OrdinalIgnoreCase))
                        && CanReadChannel(account, p.ChannelId));
                found = r.SortOrder switch
                {
                    PlaylistByName => found.OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase),
                    PlaylistByNameDesc => found.OrderByDescending(p => p.Name, StringComparer.OrdinalIgnoreCase),
                    PlaylistNewestFirst or PlaylistByCreationDesc => found.OrderByDescending(p => p.Id),
                    _ => found.OrderBy(p => p.Id),
                };
                var list = found.ToList();
                return Results.Json(new
                {
                    TotalCount = (long)list.Count,
                    PlaylistInfoList = list.Skip(Math.Max(0, r.StartIndex)).Take(Math.Max(0, r.EndIndex - Math.Max(0, r.StartIndex) + 1))
                        .Select(p => new { Id = p.Id, Name = p.Name, Kind = p.IsSmart ? KindSmart : KindStatic, ModifiedDate = p.CreationDate, ItemCount = (long)p.ItemCount }).ToArray(),
                });
            });
            m_app.MapPost("/api/GetSmartPlaylistInfo", (PlaylistRequest r) =>
            {
                SmartPlaylist playlist = Playlists.FindSmart(r.PlaylistId);
                if (playlist == null)
                    return Results.NotFound();
                if (!CanReadChannel(Store.FindBySecurityToken(r.SecurityToken), playlist.ChannelId))
                    return Results.StatusCode(403);
                return Results.Json(new
                {
                    Name = playlist.Name,
                    MaxResultItemCount = playlist.MaxResultItemCount,
                    Context = new { PoolId = playlist.ChannelId, CollectionId = playlist.CollectionId },
                    SortOrder = playlist.SortOrder,
                    IsAscending = playlist.IsAscending,
                    Text = playlist.Text,
                });
            });

            // Each channel the user owns (all rights, active while its subscription runs), and each
            // collection of another channel that it shares (read only).
            m_app.MapPost("/api/GetUserSubscriptionList", (SecurityTokenRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                if (account == null)
                    return Results.StatusCode(401);
                var subscriptions = new List<object>();
                foreach (Channel channel in Content.Channels())
                {
                    if (Content.IsOwner(account, channel.Id))
                    {
                        bool active = channel.SubscriptionEndUtc.HasValue && channel.SubscriptionEndUtc.Value > DateTime.UtcNow;
                        subscriptions.Add(new { ChannelId = channel.Id, ChannelName = channel.Name, CollectionId = 0L, Access = AccessFull, SubscriptionState = active ? SubscriptionStateActive : SubscriptionStateExpired, AccessRightsValueAsLong = AllRights });
                        continue;
                    }
                    foreach (Collection collection in Content.CollectionsOf(channel.Id).Where(c => c.IsPublic))
                        subscriptions.Add(new { ChannelId = channel.Id, ChannelName = channel.Name, CollectionId = collection.Id, CollectionName = collection.Name, Access = AccessRead, SubscriptionState = SubscriptionStateActive, AccessRightsValueAsLong = ReadRight });
                }
                return Results.Json(subscriptions);
            });
        }

        private bool CanReadChannel(Account account, long channelId)
        {
            return Content.IsOwner(account, channelId) || Content.CollectionsOf(channelId).Any(c => c.IsPublic);
        }

        /// <summary>
        /// The segments of the matches the user may read in the channel (in its collection when one
        /// is given) whose name or description holds the text, each with its match: by name when
        /// asked, else in the matches' order (newest first unless ascending) and then in the match.
        /// </summary>
        private List<object> SearchSegments(MatchSearchRequest r)
        {
            const int sortByName = 1, sortByNameToo = 7;
            var found = SearchMatches(r with { Text = null })
                .SelectMany(match => match.Scenes.SelectMany(scene => scene.Segments.OrderBy(s => s.CueIn).Select(segment => (match, scene, segment))))
                .Where(f => string.IsNullOrEmpty(r.Text)
                    || (f.segment.Name ?? "").Contains(r.Text, StringComparison.OrdinalIgnoreCase)
                    || (f.segment.Description ?? "").Contains(r.Text, StringComparison.OrdinalIgnoreCase));
            if (r.SortOrder == sortByName || r.SortOrder == sortByNameToo)
                found = r.IsAscending ? found.OrderBy(f => f.segment.Name, StringComparer.OrdinalIgnoreCase) : found.OrderByDescending(f => f.segment.Name, StringComparer.OrdinalIgnoreCase);
            return found.Select(f => (object)new { SegmentBasic = SegmentBasic(f.match, f.scene, f.segment), MatchBasic = MatchBasic(f.match) }).ToList();
        }
    }
}
