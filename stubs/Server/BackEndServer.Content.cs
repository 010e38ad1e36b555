// Stand-in for the back-end web service: the content calls of WebServiceClient (channels,
// collections, matches, favorites, access), answered from the ContentStore, and the admin calls
// that fill it. A call on content that the user may not read is refused (403); unknown content
// is 404.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BackEndServer
{
    public record ChannelRequest(long ChannelId, string SecurityToken);
    public record CollectionRequest(long ChannelId, long CollectionId, string SecurityToken);
    public record MatchRequest(long ChannelId, long CollectionId, long MatchId, string SecurityToken);
    public record MatchListRequest(long[] MatchIds, string SecurityToken);
    public record ReferenceData(long PoolId, long CollectionId, long MatchId);
    public record ReferenceRequest(ReferenceData ContentReference, string SecurityToken);
    public record EditionContextData(string SecurityToken, long ChannelId, long CollectionId, long MatchId);
    public record ModifyMatchInfoRequest(EditionContextData EditionContext, string Name, string Description);
    public record PromoteMatchRequest(EditionContextData EditionContext, long MatchId, bool Promoted);
    public record AttachmentRequest(EditionContextData EditionContext, string FilenameOnMediaServer, string DirectUrl, string OriginalFilename);
    public record CreateChannelSubscriptionRequest(long ChannelId, DateTime? SubscriptionEndUtc, long MaximalQuotaInMB, long CurrentQuotaInMB);
    public record CreateCollectionRequest(long ChannelId, string Name, string Description, bool IsPublic);
    public record CreateMatchRequest(long ChannelId, long CollectionId, string Name, string Description, DateTime Date, bool Promoted, List<AttachedFile> AttachedFiles, List<Scene> Scenes);
    public record MatchPartsRequest(long CollectionId, long MatchId, bool ExcludeAnnotationSegments, string SecurityToken);
    public record IdListRequest(long[] SceneIds, long[] SegmentIds, string SecurityToken);

    public sealed partial class BackEndServer
    {
        // The states of Renmevik.DCPSecurity.Base.ChannelStatusStateEnum.
        private const int ChannelValid = 0, ChannelExpired = 1, ChannelQuotaUploadExceeded = 2;
        // Renmevik.Library.Web.ContentAccessFlags.
        private const int ContentExists = 0x01, HasReadAccessRight = 0x02;

        private void MapContent()
        {
            m_app.MapPost("/api/GetChannelInfo", (ChannelRequest r) =>
            {
                Channel channel = Content.FindChannel(r.ChannelId);
                if (channel == null)
                    return Results.NotFound();
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                if (!Content.IsOwner(account, channel.Id) && !Content.CollectionsOf(channel.Id).Any(c => c.IsPublic))
                    return Results.StatusCode(403);
                return Results.Json(new { Id = channel.Id, Name = channel.Name, Description = channel.Description });
            });
            m_app.MapPost("/api/GetChannelStatus", (ChannelRequest r) =>
            {
                Channel channel = Content.FindChannel(r.ChannelId);
                if (channel == null)
                    return Results.NotFound();
                if (!Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), channel.Id))
                    return Results.StatusCode(403);
                int state = !channel.SubscriptionEndUtc.HasValue || channel.SubscriptionEndUtc.Value <= DateTime.UtcNow ? ChannelExpired
                          : channel.CurrentQuotaInMB >= channel.MaximalQuotaInMB ? ChannelQuotaUploadExceeded : ChannelValid;
                return Results.Json(new
                {
                    State = state,
                    ExpirationDate = channel.SubscriptionEndUtc ?? DateTime.MinValue,
                    CanSynchronize = state == ChannelValid,
                    CanCreateCollection = state == ChannelValid,
                    MaximalQuotaInMB = channel.MaximalQuotaInMB,
                    CurrentQuotaInMB = channel.CurrentQuotaInMB,
                });
            });
            m_app.MapPost("/api/GetUserChannelBond", (ChannelRequest r) =>
            {
                bool owner = Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), r.ChannelId);
                return new { CanDefineKeyword = owner, CanDeleteMatch = owner, CanManageContent = owner, CanShareChannelContext = owner };
            });
            m_app.MapPost("/api/GetManageableCollectionList", (ChannelRequest r) =>
                Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), r.ChannelId)
                    ? Content.CollectionsOf(r.ChannelId).Select(CollectionBasic).ToArray()
                    : new object[0]);

            m_app.MapPost("/api/GetCollectionInfo", (CollectionRequest r) =>
            {
                Collection collection = Content.FindCollection(r.ChannelId, r.CollectionId);
                if (collection == null)
                    return Results.NotFound();
                return Content.CanRead(Store.FindBySecurityToken(r.SecurityToken), collection) ? Results.Json(CollectionBasic(collection)) : Results.StatusCode(403);
            });
            m_app.MapPost("/api/GetUserCollectionBond", (CollectionRequest r) =>
            {
                bool owner = Content.FindCollection(r.ChannelId, r.CollectionId) != null && Content.IsOwner(Store.FindBySecurityToken(r.SecurityToken), r.ChannelId);
                return new { CanPromoteMatch = owner, CanRemoveMatch = owner };
            });
            m_app.MapPost("/api/GetPromoMatchesListInCollection", (CollectionRequest r) =>
            {
                Collection collection = Content.FindCollection(r.ChannelId, r.CollectionId);
                if (collection == null)
                    return Results.NotFound();
                return Content.CanRead(Store.FindBySecurityToken(r.SecurityToken), collection) ? Results.Json(collection.PromotedMatchIds.ToArray()) : Results.StatusCode(403);
            });

            m_app.MapPost("/api/GetMatchInfo", (MatchRequest r) => ReadMatch(r, match => MatchBasic(match)));
            m_app.MapPost("/api/GetAttachedFileList", (MatchRequest r) => ReadMatch(r, match => match.AttachedFiles.ToArray()));
            m_app.MapPost("/api/IncrementMatchViewCount", (MatchRequest r) => ReadMatch(r, match => { Content.IncrementViewCount(match); return true; }));
            m_app.MapPost("/api/GetMatchInfoListFromId", (MatchListRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                return (r.MatchIds ?? new long[0]).Select(Content.FindMatch)
                    .Where(m => m != null && Content.CanRead(account, Content.FindCollection(m.ChannelId, m.CollectionId)))
                    .Select(MatchBasic).ToArray();
            });

            m_app.MapPost("/api/GetSceneInfoList", (MatchPartsRequest r) => ReadMatch(new MatchRequest(Content.FindMatch(r.MatchId)?.ChannelId ?? 0, r.CollectionId, r.MatchId, r.SecurityToken),
                match => match.Scenes.Select(scene => SceneBasic(scene)).ToArray()));
            m_app.MapPost("/api/GetSegmentInfoList", (MatchPartsRequest r) => ReadMatch(new MatchRequest(Content.FindMatch(r.MatchId)?.ChannelId ?? 0, r.CollectionId, r.MatchId, r.SecurityToken),
                match => match.Scenes.SelectMany(scene => scene.Segments.Where(s => !(r.ExcludeAnnotationSegments && s.IsAnnotation)).Select(s => SegmentBasic(match, scene, s))).ToArray()));
            m_app.MapPost("/api/GetScenesInfoList", (IdListRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                return (r.SceneIds ?? new long[0]).Select(Content.FindScene)
                    .Where(found => found.Item1 != null && Content.CanRead(account, Content.FindCollection(found.Item1.ChannelId, found.Item1.CollectionId)))
                    .Select(found => SceneBasic(found.Item2)).ToArray();
            });
            m_app.MapPost("/api/GetSegmentsInfoList", (IdListRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                return (r.SegmentIds ?? new long[0]).Select(Content.FindSegment)
                    .Where(found => found.Item1 != null && Content.CanRead(account, Content.FindCollection(found.Item1.ChannelId, found.Item1.CollectionId)))
                    .Select(found => SegmentBasic(found.Item1, found.Item2, found.Item3)).ToArray();
            });

            m_app.MapPost("/api/AddMatchToFavorite", (MatchRequest r) => Favorite(r, true));
            m_app.MapPost("/api/RemoveMatchFromFavorite", (MatchRequest r) => Favorite(r, false));
            m_app.MapPost("/api/IsMatchFavorite", (MatchRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                return account == null ? Results.StatusCode(401) : Results.Json(Content.Favorites(account).Contains(r.MatchId));
            });
            m_app.MapPost("/api/CountFavoriteMatch", (SecurityTokenRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                return account == null ? Results.StatusCode(401) : Results.Json(Content.Favorites(account).Count);
            });
            m_app.MapPost("/api/GetFavoriteMatchList", (SecurityTokenRequest r) =>
            {
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                if (account == null)
                    return Results.StatusCode(401);
                return Results.Json(Content.Favorites(account).Select(Content.FindMatch)
                    .Select(m => new { PoolId = m.ChannelId, CollectionId = m.CollectionId, MatchId = m.Id }).ToArray());
            });

            m_app.MapPost("/api/HasPublicReadAccessRights", (ReferenceRequest r) =>
                Content.FindCollection(r.ContentReference.PoolId, r.ContentReference.CollectionId)?.IsPublic == true);
            m_app.MapPost("/api/CheckContentAccess", (ReferenceRequest r) =>
            {
                Collection collection = Content.FindCollection(r.ContentReference.PoolId, r.ContentReference.CollectionId);
                Match match = r.ContentReference.MatchId != 0 ? Content.FindMatch(r.ContentReference.MatchId) : null;
                bool exists = collection != null && (r.ContentReference.MatchId == 0 || (match != null && match.CollectionId == collection.Id));
                if (!exists)
                    return 0;
                return ContentExists | (Content.CanRead(Store.FindBySecurityToken(r.SecurityToken), collection) ? HasReadAccessRight : 0);
            });

            m_app.MapPost("/api/ModifyMatchInfo", (ModifyMatchInfoRequest r) => EditMatch(r.EditionContext, (collection, match) =>
            {
                match.Name = r.Name;
                match.Description = r.Description;
                return true;
            }));
            m_app.MapPost("/api/PromoteMatch", (PromoteMatchRequest r) => EditMatch(r.EditionContext with { MatchId = r.MatchId }, (collection, match) =>
            {
                collection.PromotedMatchIds.Remove(match.Id);
                if (r.Promoted)
                    collection.PromotedMatchIds.Add(match.Id);
                return true;
            }));
            m_app.MapPost("/api/AddAttachment", (AttachmentRequest r) => EditMatch(r.EditionContext, (collection, match) =>
            {
                var file = new AttachedFile { DirectUrl = BaseUrl + "media/" + Uri.EscapeDataString(r.FilenameOnMediaServer), OriginalFilename = r.OriginalFilename };
                match.AttachedFiles.Add(file);
                return file;
            }));
            m_app.MapPost("/api/DeleteAttachment", (AttachmentRequest r) => EditMatch(r.EditionContext, (collection, match) =>
                match.AttachedFiles.RemoveAll(f => f.DirectUrl == r.DirectUrl && f.OriginalFilename == r.OriginalFilename) > 0));

            m_app.MapPost("/admin/channels", (CreateChannelSubscriptionRequest r) =>
            {
                Channel channel = Content.FindChannel(r.ChannelId);
                if (channel == null)
                    return Results.NotFound();
                channel.SubscriptionEndUtc = r.SubscriptionEndUtc;
                channel.MaximalQuotaInMB = r.MaximalQuotaInMB;
                channel.CurrentQuotaInMB = r.CurrentQuotaInMB;
                return Results.Json(new { ChannelId = channel.Id });
            });
            m_app.MapPost("/admin/collections", (CreateCollectionRequest r) =>
                Content.FindChannel(r.ChannelId) == null ? Results.NotFound()
                    : Results.Json(new { CollectionId = Content.AddCollection(new Collection { ChannelId = r.ChannelId, Name = r.Name, Description = r.Description, IsPublic = r.IsPublic }).Id }));
            m_app.MapPost("/admin/matches", (CreateMatchRequest r) =>
            {
                Collection collection = Content.FindCollection(r.ChannelId, r.CollectionId);
                if (collection == null)
                    return Results.NotFound();
                var match = new Match { ChannelId = r.ChannelId, CollectionId = r.CollectionId, Name = r.Name, Description = r.Description, Date = r.Date };
                match.AttachedFiles.AddRange(r.AttachedFiles ?? new List<AttachedFile>());
                match.Scenes.AddRange(r.Scenes ?? new List<Scene>());
                Content.AddMatch(match);
                if (r.Promoted)
                    collection.PromotedMatchIds.Add(match.Id);
                return Results.Json(new { MatchId = match.Id });
            });
        }

        private IResult ReadMatch(MatchRequest r, Func<Match, object> answer)
        {
            Match match = Content.FindMatch(r.MatchId);
            Collection collection = match == null ? null : Content.FindCollection(r.ChannelId, r.CollectionId);
            if (collection == null || match.CollectionId != collection.Id)
                return Results.NotFound();
            if (!Content.CanRead(Store.FindBySecurityToken(r.SecurityToken), collection))
                return Results.StatusCode(403);
            return Results.Json(answer(match));
        }

        /// <summary>Changes a match in the store; only the owner of its channel may.</summary>
        private IResult EditMatch(EditionContextData context, Func<Collection, Match, object> edit)
        {
            if (context == null)
                return Results.BadRequest();
            Match match = Content.FindMatch(context.MatchId);
            Collection collection = match == null ? null : Content.FindCollection(context.ChannelId, context.CollectionId);
            if (collection == null || match.CollectionId != collection.Id)
                return Results.NotFound();
            if (!Content.IsOwner(Store.FindBySecurityToken(context.SecurityToken), collection.ChannelId))
                return Results.StatusCode(403);
            lock (match)
                return Results.Json(edit(collection, match));
        }

        private IResult Favorite(MatchRequest r, bool favorite)
        {
            Account account = Store.FindBySecurityToken(r.SecurityToken);
            if (account == null)
                return Results.StatusCode(401);
            return ReadMatch(r, match => { Content.SetFavorite(account, match, favorite); return true; });
        }

        private static object CollectionBasic(Collection c)
        {
            return new { Id = c.Id, ContentPoolId = c.ChannelId, Name = c.Name, Description = c.Description };
        }

        private static object SceneBasic(Scene scene)
        {
            return new { Id = scene.Id, MediaPath = scene.MediaPath, CueIn = scene.CueIn, CueOut = scene.CueOut };
        }

        private static object SegmentBasic(Match match, Scene scene, Segment segment)
        {
            return new { Id = segment.Id, DocumentId = match.Id, SceneId = scene.Id, Name = segment.Name, Description = segment.Description, CueIn = segment.CueIn, CueOut = segment.CueOut };
        }

        private static object MatchBasic(Match m)
        {
            return new
            {
                Id = m.Id, ContentPoolId = m.ChannelId, CollectionId = m.CollectionId, Name = m.Name, Description = m.Description,
                Date = m.Date, ModifiedDate = m.Date, AttachmentCount = m.AttachedFiles.Count, TotalViewCount = m.ViewCount,
                OverallVideoDuration = m.Scenes.Sum(s => s.CueOut - s.CueIn),
            };
        }
    }
}
