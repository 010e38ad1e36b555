// Stand-in for the back-end web service: the navigation calls of the organizer
// (WebServiceClient.Navigation.cs): a channel's navigation trees, the groups of a navigation level
// and the number of items under a navigation path, worked out from the ContentStore's keywords;
// a channel's keyword templates (KeywordTemplateStore); and the organizer's match list edits.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BackEndServer
{
    public record NavigationTreesRequest(long ChannelId, List<NavigationTree> Trees);
    /// <summary>A step of a navigation path, or a level's header: where it searches (1 matches, 2 segments) and its keyword.</summary>
    public record NavigationStep(int Source, List<string> Keyword);
    public record MatchEditRequest(EditionContextData EditionContext, long MatchId);
    public record KeywordTemplatesRequest(long ChannelId, ChannelKeywordTemplates Templates);
    public record NavigationRequest(long ChannelId, long CollectionId, List<NavigationStep> Path, NavigationStep Header, bool DocumentIsTarget, long StartIndex, long EndIndex, string SecurityToken);

    public sealed partial class BackEndServer
    {
        // Renmevik.Library.Base.NavigationHeader.NavigationSourceEnum and NavigationGroup.SourceTypeEnum.
        private const int SegmentSource = 2;
        private const int DocumentsGroup = 1, SegmentsGroup = 2;

        /// <summary>The channels' navigation trees.</summary>
        public NavigationStore Navigation { get; } = new NavigationStore();

        /// <summary>The channels' keyword templates.</summary>
        public KeywordTemplateStore KeywordTemplates { get; } = new KeywordTemplateStore();

        private void MapNavigation()
        {
            m_app.MapPost("/admin/navigationtrees", (NavigationTreesRequest r) =>
            {
                Navigation.SetTrees(r.ChannelId, r.Trees);
                return Results.Json(new { ChannelId = r.ChannelId });
            });
            // The trees are read by the channel's owner, or by anyone when it shares a collection.
            m_app.MapPost("/api/GetNavigationTreeDefinitionList", (ChannelRequest r) =>
                CanReadChannel(r) ? Results.Json(Navigation.TreesOf(r.ChannelId)) : Results.StatusCode(403));
            m_app.MapPost("/admin/keywordtemplates", (KeywordTemplatesRequest r) =>
            {
                KeywordTemplates.Set(r.ChannelId, r.Templates);
                return Results.Json(new { ChannelId = r.ChannelId });
            });
            // The templates, as the trees, are read by the channel's owner, or by anyone when it
            // shares a collection.
            m_app.MapPost("/api/GetChannelKeywordTemplates", (ChannelRequest r) =>
            {
                if (!CanReadChannel(r))
                    return Results.StatusCode(403);
                ChannelKeywordTemplates templates = KeywordTemplates.Of(r.ChannelId);
                return Results.Json(new
                {
                    MatchKeywordTemplates = new { KeywordTemplates = templates.Match },
                    SceneKeywordTemplates = new { KeywordTemplates = templates.Scene },
                    SegmentKeywordTemplate = new { KeywordTemplates = templates.Segment },
                });
            });
            // Only the channel's owner deletes its matches.
            m_app.MapPost("/api/DeleteMatchFromPool", (MatchEditRequest r) =>
            {
                Match match = Content.FindMatch(r.MatchId);
                if (r.EditionContext == null || match == null || match.ChannelId != r.EditionContext.ChannelId)
                    return Results.NotFound();
                if (!Content.IsOwner(Store.FindBySecurityToken(r.EditionContext.SecurityToken), match.ChannelId))
                    return Results.StatusCode(403);
                Content.RemoveMatch(match);
                return Results.Json(true);
            });
            // A match is in one collection: taken out, it is in none (the answer: true).
            m_app.MapPost("/api/RemoveMatchFromCollection", (MatchEditRequest r) => EditMatch(r.EditionContext with { MatchId = r.MatchId }, (collection, match) =>
            {
                collection.PromotedMatchIds.Remove(match.Id);
                match.CollectionId = 0;
                return true;
            }));
            m_app.MapPost("/api/GetNavigationItemCount", (NavigationRequest r) =>
            {
                var (matches, segments) = NavigationItems(r);
                return Results.Json((long)(r.DocumentIsTarget ? matches.Count : segments.Count));
            });
            m_app.MapPost("/api/GetNavigationGroupCount", (NavigationRequest r) => Results.Json((long)NavigationGroups(r).Count));
            // The groups from StartIndex to EndIndex (both included).
            m_app.MapPost("/api/GetNavigationGroupList", (NavigationRequest r) => Results.Json(NavigationGroups(r)
                .Skip((int)Math.Max(0, r.StartIndex)).Take((int)Math.Max(0, r.EndIndex - Math.Max(0, r.StartIndex) + 1)).ToArray()));
        }

        private bool CanReadChannel(ChannelRequest r)
        {
            Account account = Store.FindBySecurityToken(r.SecurityToken);
            return Content.FindChannel(r.ChannelId) != null && (Content.IsOwner(account, r.ChannelId) || Content.CollectionsOf(r.ChannelId).Any(c => c.IsPublic));
        }

        /// <summary>
        /// The matches of the channel (of its collection when one is given) that the user may read
        /// and that carry the keywords of the path's match steps, and their segments that carry
        /// those of its segment steps; with segment steps, only the matches that have such
        /// segments. A keyword is carried when one of the item's keywords starts with it.
        /// </summary>
        private (List<Match>, List<Segment>) NavigationItems(NavigationRequest r)
        {
            Account account = Store.FindBySecurityToken(r.SecurityToken);
            var matches = Content.CollectionsOf(r.ChannelId)
                .Where(c => (r.CollectionId == 0 || c.Id == r.CollectionId) && Content.CanRead(account, c))
                .SelectMany(c => Content.MatchesOf(c.Id))
                .Where(m => IsUnderPath(m, r.Path)).ToList();
            var segments = matches.SelectMany(m => m.Scenes.SelectMany(scene => scene.Segments)).Where(seg => IsUnderPath(seg, r.Path)).ToList();
            return (matches, segments);
        }

        /// <summary>
        /// The groups of the level the header names: one for each keyword one component below the
        /// header's that the items under the path carry (the matches' keywords for a match level,
        /// the segments' for a segment level), by name, each with the number of its documents (a
        /// match level, or a segment level when documents are the target) or segments.
        /// </summary>
        private List<object> NavigationGroups(NavigationRequest r)
        {
            List<string> header = r.Header == null ? null : r.Header.Keyword;
            if (header == null || header.Count == 0)
                return new List<object>();
            var (matches, segments) = NavigationItems(r);
            IEnumerable<(object Item, List<string> Topic)> tagged;
            int sourceType;
            if (r.Header.Source == SegmentSource)
            {
                HashSet<Segment> found = new HashSet<Segment>(segments);
                tagged = matches.SelectMany(m => m.Scenes.SelectMany(scene => scene.Segments).Where(found.Contains)
                    .SelectMany(seg => Topics(seg.Keywords, header).Select(t => (r.DocumentIsTarget ? (object)m : seg, t))));
                sourceType = r.DocumentIsTarget ? DocumentsGroup : SegmentsGroup;
            }
            else
            {
                tagged = matches.SelectMany(m => Topics(m.Keywords, header).Select(t => ((object)m, t)));
                sourceType = DocumentsGroup;
            }
            return tagged.GroupBy(x => string.Join("\u001f", x.Topic))
                .Select(g => new { Topic = g.First().Topic, Count = g.Select(x => x.Item).Distinct().Count() })
                .OrderBy(g => g.Topic.Last(), StringComparer.OrdinalIgnoreCase)
                .Select(g => (object)new { GroupTopic = g.Topic, SourceType = sourceType, TotalItemCount = g.Count, Thumbnail = (string)null })
                .ToList();
        }

        /// <summary>
        /// A match under the path: it carries the keywords of the path's match steps and, with
        /// segment steps, has a segment carrying theirs.
        /// </summary>
        private static bool IsUnderPath(Match match, List<NavigationStep> path)
        {
            path = path ?? new List<NavigationStep>();
            List<NavigationStep> segmentSteps = path.Where(s => s.Source == SegmentSource).ToList();
            return path.Where(s => s.Source != SegmentSource).All(s => Carries(match.Keywords, s.Keyword))
                && (segmentSteps.Count == 0 || match.Scenes.SelectMany(scene => scene.Segments).Any(seg => IsUnderPath(seg, segmentSteps)));
        }

        /// <summary>A segment under the path: it carries the keywords of the path's segment steps.</summary>
        private static bool IsUnderPath(Segment segment, List<NavigationStep> path)
        {
            return (path ?? new List<NavigationStep>()).Where(s => s.Source == SegmentSource).All(s => Carries(segment.Keywords, s.Keyword));
        }

        private static bool Carries(List<List<string>> keywords, List<string> keyword)
        {
            return keyword == null || keyword.Count == 0 || (keywords ?? new List<List<string>>()).Any(k => StartsWith(k, keyword));
        }

        /// <summary>The distinct keywords one component below the header that the keywords start with.</summary>
        private static IEnumerable<List<string>> Topics(List<List<string>> keywords, List<string> header)
        {
            return (keywords ?? new List<List<string>>()).Where(k => k.Count > header.Count && StartsWith(k, header))
                .Select(k => k.Take(header.Count + 1).ToList())
                .GroupBy(k => string.Join("\u001f", k)).Select(g => g.First());
        }

        private static bool StartsWith(List<string> keyword, List<string> prefix)
        {
            return keyword != null && keyword.Count >= prefix.Count && keyword.Take(prefix.Count).SequenceEqual(prefix, StringComparer.OrdinalIgnoreCase);
        }
    }
}
