// Stand-in for the back-end web service: the list, search, match and playlist calls that the
// web presenter makes (WebServiceClient.Lists.cs), answered from the ContentStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BackEndServer
{
    public record EditionContextRequest(EditionContextData EditionContext);
    public record MatchSearchRequest(long ChannelId, long CollectionId, int SortOrder, bool IsAscending, string Text, List<NavigationStep> Path, long StartIndex, long EndIndex, int? DocumentKind, string SecurityToken);
    public record MatchIdRequest(long ChannelId, long MatchId, bool IncludeKeywords, bool IncludeEmpty, string SecurityToken);
    public record ModifyMatchKeywordsRequest(EditionContextData EditionContext, List<List<string>> Keywords);
    public record PlaylistItemsRequest(long PlaylistId, long StartIndex, long EndIndex, string SecurityToken);

    public sealed partial class BackEndServer
    {
        /// <summary>The static playlists.</summary>
        public PlaylistStore Playlists { get; } = new PlaylistStore();

        private void MapLists()
        {
            m_app.MapPost("/admin/playlists", (StaticPlaylist r) => Results.Json(new { PlaylistId = Playlists.Add(r).Id }));
            // A playlist is read by its channel's owner, or by anyone when the channel shares a
            // collection; its items are given from StartIndex to EndIndex (both included), each
            // with the reference of its segment (0s for a segment gone from the store).
            m_app.MapPost("/api/GetStaticPlaylistItemInfoList", (PlaylistItemsRequest r) =>
            {
                StaticPlaylist playlist = Playlists.Find(r.PlaylistId);
                if (playlist == null)
                    return Results.NotFound();
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                if (!Content.IsOwner(account, playlist.ChannelId) && !Content.CollectionsOf(playlist.ChannelId).Any(c => c.IsPublic))
                    return Results.StatusCode(403);
                var items = playlist.Items.Skip((int)Math.Max(0, r.StartIndex)).Take((int)Math.Min(int.MaxValue, Math.Max(0, r.EndIndex - Math.Max(0, r.StartIndex) + 1)))
                    .Select(item =>
                    {
                        var (match, scene, segment) = Content.FindSegment(item.SegmentId);
                        return new
                        {
                            Id = item.Id,
                            Name = item.Name ?? segment?.Name,
                            Reference = new { PoolId = match?.ChannelId ?? 0, CollectionId = match?.CollectionId ?? 0, MatchId = match?.Id ?? 0, SceneId = scene?.Id ?? 0, SegmentId = item.SegmentId },
                            CueIn = segment?.CueIn ?? -1,
                            CueOut = segment?.CueOut ?? -1,
                            Rights = segment == null ? 0 : 1,
                        };
                    }).ToArray();
                return Results.Json(items);
            });
            m_app.MapPost("/api/GetChannelExtendedInfo", (ChannelRequest r) =>
            {
                Channel channel = Content.FindChannel(r.ChannelId);
                if (channel == null)
                    return Results.NotFound();
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                if (!Content.IsOwner(account, channel.Id) && !Content.CollectionsOf(channel.Id).Any(c => c.IsPublic))
                    return Results.StatusCode(403);
                return Results.Json(new { });
            });
            m_app.MapPost("/api/GetSegmentKeywordManager", (EditionContextRequest r) =>
            {
                if (r.EditionContext == null || Content.FindChannel(r.EditionContext.ChannelId) == null)
                    return Results.NotFound();
                Account account = Store.FindBySecurityToken(r.EditionContext.SecurityToken);
                var keywords = Content.CollectionsOf(r.EditionContext.ChannelId)
                    .Where(c => Content.CanRead(account, c))
                    .SelectMany(c => Content.MatchesOf(c.Id))
                    .SelectMany(m => m.Scenes).SelectMany(s => s.Segments).SelectMany(s => s.Keywords)
                    .GroupBy(k => string.Join("\u001f", k))
                    .Select(g => new { Keyword = g.First(), UseCount = g.Count() })
                    .ToArray();
                return Results.Json(keywords);
            });

            m_app.MapPost("/api/GetMatchInfoList", (MatchSearchRequest r) => Results.Json(Page(SearchMatches(r), r).Select(MatchBasic).ToArray()));
            m_app.MapPost("/api/GetMatchInfoCount", (MatchSearchRequest r) => Results.Json((long)SearchMatches(r).Count));
            m_app.MapPost("/api/GetMatchInfoListPage", (MatchSearchRequest r) =>
            {
                List<Match> found = SearchMatches(r);
                return Results.Json(new { TotalMatchCount = (long)found.Count, MatchList = Page(found, r).Select(MatchBasic).ToArray() });
            });

            m_app.MapPost("/api/GetMatchExtendedInfo", (MatchRequest r) => ReadMatch(r, match => new { Id = match.Id, KeywordList = match.Keywords }));
            m_app.MapPost("/api/GetSourceCollectionList", (MatchIdRequest r) =>
            {
                Match match = Content.FindMatch(r.MatchId);
                Collection collection = match == null ? null : Content.FindCollection(match.ChannelId, match.CollectionId);
                if (collection == null)
                    return Results.NotFound();
                return Content.CanRead(Store.FindBySecurityToken(r.SecurityToken), collection) ? Results.Json(new[] { CollectionBasic(collection) }) : Results.StatusCode(403);
            });
            m_app.MapPost("/api/GetSceneExtendedInfoList", (IdListRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                return (r.SceneIds ?? new long[0]).Select(Content.FindScene)
                    .Where(found => found.Item1 != null && Content.CanRead(account, Content.FindCollection(found.Item1.ChannelId, found.Item1.CollectionId)))
                    .Select(found => new { Id = found.Item2.Id, SceneExtended = new { } }).ToArray();
            });
            m_app.MapPost("/api/GetSegmentExtendedInfoList", (MatchIdRequest r) => ReadSegments(r,
                segment => new { Id = segment.Id, KeywordList = r.IncludeKeywords ? segment.Keywords : null }));
            m_app.MapPost("/api/GetSegmentKeywordListWithIdList", (MatchIdRequest r) => ReadSegments(r,
                segment => r.IncludeEmpty || segment.Keywords.Count > 0 ? new { Id = segment.Id, KeywordList = segment.Keywords } : null));
            m_app.MapPost("/api/ModifyMatchKeywords", (ModifyMatchKeywordsRequest r) => EditMatch(r.EditionContext, (collection, match) =>
            {
                match.Keywords = r.Keywords ?? new List<List<string>>();
                return true;
            }));
        }

        /// <summary>
        /// The matches of the channel (of its collection when one is given) that the user may read
        /// and whose name or description holds the text, under the navigation path (as a navigation
        /// level's items), in the asked order (newest first unless ascending). The store keeps
        /// matches only (no trailers).
        /// </summary>
        private List<Match> SearchMatches(MatchSearchRequest r)
        {
            const int kindTrailer = 1;
            const int sortByName = 1, sortByNameToo = 7;
            Account account = Store.FindBySecurityToken(r.SecurityToken);
            if (r.DocumentKind == kindTrailer)
                return new List<Match>();
            IEnumerable<Match> found = Content.CollectionsOf(r.ChannelId)
                .Where(c => (r.CollectionId == 0 || c.Id == r.CollectionId) && Content.CanRead(account, c))
                .SelectMany(c => Content.MatchesOf(c.Id))
                .Where(m => IsUnderPath(m, r.Path))
                .Where(m => string.IsNullOrEmpty(r.Text)
                    || (m.Name ?? "").Contains(r.Text, StringComparison.OrdinalIgnoreCase)
                    || (m.Description ?? "").Contains(r.Text, StringComparison.OrdinalIgnoreCase));
            bool byName = r.SortOrder == sortByName || r.SortOrder == sortByNameToo;
            found = byName
                ? (r.IsAscending ? found.OrderBy(m => m.Name, StringComparer.OrdinalIgnoreCase) : found.OrderByDescending(m => m.Name, StringComparer.OrdinalIgnoreCase))
                : (r.IsAscending ? found.OrderBy(m => m.Date).ThenBy(m => m.Id) : found.OrderByDescending(m => m.Date).ThenByDescending(m => m.Id));
            return found.ToList();
        }

        /// <summary>The items (matches or segments) from StartIndex to EndIndex, both included.</summary>
        private static IEnumerable<T> Page<T>(List<T> found, MatchSearchRequest r)
        {
            return found.Skip((int)Math.Max(0, r.StartIndex)).Take((int)Math.Max(0, r.EndIndex - Math.Max(0, r.StartIndex) + 1));
        }

        /// <summary>An answer for each segment of a match the user may read (nulls left out).</summary>
        private IResult ReadSegments(MatchIdRequest r, Func<Segment, object> answer)
        {
            Match match = Content.FindMatch(r.MatchId);
            if (match == null)
                return Results.NotFound();
            if (!Content.CanRead(Store.FindBySecurityToken(r.SecurityToken), Content.FindCollection(match.ChannelId, match.CollectionId)))
                return Results.StatusCode(403);
            return Results.Json(match.Scenes.SelectMany(scene => scene.Segments).Select(answer).Where(a => a != null).ToArray());
        }
    }
}
